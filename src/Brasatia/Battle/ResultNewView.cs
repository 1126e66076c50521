/*
 * Builds parts of the quest result screen. MVHView reads its FinishCommonParty data to show or
 * hide the MVH block, then fills a list of title elements, binds each element's Animator to a
 * timeline track and plays the timeline. PartyMemberList fills result rows for party members.
 */
using UnityEngine;
using Brasatia.Common;
using Brasatia.Common.Master;
using UnityEngine.UI;
using Brasatia.Protocol;
using Brasatia.Protocol.DataFormat;
using System.Linq;
using UnityEngine.Playables;
using CalbeTia;
using Brasatia.Protocol.DataFormat.QuestData;
using CalbeTia.Sound;
using System.Linq;
using Brasatia.Common;
using Brasatia.Quest;
using Brasatia.Protocol.DataFormat.QuestData;
using UnityEngine.Playables;

namespace Brasatia.Battle
{
    public class MVHView : ElementList<TitleHotokeElement, FinishCommonPartyTitles>
    {
        public PlayableDirector playableDirector;
        public Button nextButton;
        public HotokePortraitImage mvhImage;
        public Text mvhScore;
        public Text mvhhotokeName;
        public Image mvhStamp;
        public GameObject mvhRoot;

        public FinishCommonParty Data { get; set; }

        public void Show()
        {
            // An MVH id of 0 hides the whole block and skips the master lookup, the portrait load
            // and the voice.
            if (Data.mvh_hotoke_id == 0)
            {
                mvhRoot.SetActive(false);
            }
            else
            {
                mvhRoot.SetActive(true);
                mvhScore.text = Data.mvh_score.ToString();
                mvhhotokeName.text = MasterDataManager.Data.Hotoke.Find(a => a.hotoke_id == Data.mvh_hotoke_id).name;
                mvhImage.Id = Data.mvh_hotoke_id;
                mvhImage.size = AssetBundleLoadImage.Size.large;
                mvhImage.Load();

                SoundManager.Play(SoundConfigure.GetCommonVoiceId(Data.mvh_hotoke_id, VoiceId.ID_03001_QUEST_MVH));
            }

            // Titles whose hotoke_id is 0 are dropped, so element count equals the remaining
            // titles.
            UpdateElement(Data.titles.Where(each => each.hotoke_id != 0).ToList(), true);
            for (var i = 0; i < this.elementBuffer.Count; i++)
            {
                // Tracks are named from 1: elementBuffer[0] binds to "Member1", [1] to "Member2";
                // binding precedes Play so the timeline drives these elements.
                this.playableDirector.Bind("Member" + (i+1), this.elementBuffer[i].GetComponent<Animator>());
            }

            playableDirector.Play();
        }

        /// <summary>
        /// Shows the MVH stamp together with a sound effect.
        /// </summary>
        void SetStampActive()
        {
            this.mvhStamp.gameObject.SetActive(true);
            SoundManager.Play(SoundID.SE_BATTLE_USE_SKILL);
        }
    }

    public class PartyMemberList : ElementList<ResultPartyMemberElement, ResultCharData>
    {
        /// <summary>
        /// Adds nothing beyond the base element setup.
        /// </summary>
        protected override void SettingElement(ResultPartyMemberElement element, ResultCharData data) 
        {
            base.SettingElement(element, data);
        }
    }
}
