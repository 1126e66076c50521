/*
 * Shows the joining character's appearance image, name plate and appearance line, and plays or
 * stops that character's voice. Load stores the id that the voice property and both sound methods
 * later use, so it must run before them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Playables;
using CalbeTia;
using CalbeTia.CommunicationProtocol;
using CalbeTia.MVC;
using UniRx;
using UnityEngine.Events;
using CalbeTia.Manager;
using CalbeTia.Sound;
using Brasatia.Common.Master;
using System.Collections.Generic;

namespace Brasatia.Tutorial
{
    /// <summary>
    /// ゲーム開始時：キャラクター選択キャラ参加：ホトケ用パーツ
    /// </summary>
    public class TutorialCharacterJoinParts : MonoBehaviour
    {
        private int _hotokeId;

        [SerializeField]
        private SpriteRenderer _portrait;
        [SerializeField]
        private SpriteRenderer _namePlate;
        [SerializeField]
        private UnityEngine.UI.Text _serif;

        public IEnumerator Load(int hotokeId)
        {
            _hotokeId = hotokeId;

            // The serif text comes from this character's line in the ID_075_GACHA_APPEARANCE
            // category.
            SerifMaster serifMaster = Hotoke.GetSerifMaster(_hotokeId, VoiceCategoryId.ID_075_GACHA_APPEARANCE);
            _portrait.sprite = Hotoke.GetAppear(_hotokeId);
            _namePlate.sprite = Hotoke.GetNamePlate(_hotokeId);
            _serif.text = serifMaster.serif;
            yield return null;
        }

        public SoundID voice
        {
            get
            {
                // Recomputed on each access from the stored id, so Play and Stop address the same
                // voice.
                return SoundConfigure.GetCommonVoiceId(_hotokeId, VoiceId.ID_07301_GACHA_NEW);
            }
        }
        public void PlayHotokeVoice()
        {
            SoundManager.Play(voice);
        }

        public void StopHotokeVoice()
        {
            SoundManager.Stop(voice);
        }
    }
}
