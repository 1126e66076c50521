/*
 * Plays a timeline introducing one character after the character choice. PreInitialize reads the
 * chosen id from TutorialCharacterJoinData and replaces it with a fixed id while the
 * TUTORIAL_ADV_CHARACTER flag is unset. It also arranges for playback to start once initialization
 * has finished. Initialize downloads that character's bundles and fills
 * TutorialCharacterJoinParts. When the timeline ends, a pass without the flag sends a tutorial
 * update and moves to the TUTORIAL scene, while a pass with the flag already set moves to
 * GACHATOP.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.Playables;
using CalbeTia;
using CalbeTia.CommunicationProtocol;
using CalbeTia.MVC;
using CalbeTia.Object;
using UniRx;
using UnityEngine.Events;
using CalbeTia.Manager;
using CalbeTia.Sound;
using System.Collections.Generic;
using Brasatia.Adv;
using Brasatia.Protocol.Tutorial.Update;
using Brasatia.Tutorial.CharaSelect;

namespace Brasatia.Tutorial
{
    /// <summary>
    /// ゲーム開始時：キャラクター選択キャラ参加
    /// </summary>
    public class TutorialCharacterJoinController : ControllerBase
    {
        /// <summary>
        /// Bit value 8 in the user's tutorial flags, set once this join sequence has been reported
        /// to the server.
        /// </summary>
        private const int TUTORIAL_ADV_CHARACTER = 8;
        /// <summary>
        /// Character shown instead of the chosen one while bit 8 is not yet set.
        /// </summary>
        private const int TUTORIAL_CHARACTER_CALL_HOTOKE_ID = 35;

        [SerializeField]
        private PlayableDirector _director;
        [SerializeField]
        private TutorialCharacterJoinParts _parts;

        [SerializeField]
        private Transform _advParent;
        [SerializeField]
        private GameObject _advPrefab;

        private GameObject _advScene;
        private AdvController _advController;

        private int hotokeId;

        /// <summary>
        /// Bitwise test, e.g. flags 24 (16 | 8) AND 8 gives 8, so the step counts as done.
        /// </summary>
        private bool isEnd(int flag)
        {
            return (GameData.Instance.responseHomeFirst.user.tutorial & flag) != 0;
        }

        protected override string[] GetRequiredAssetBundles()
        {
            // Nothing is requested up front because hotokeId is only known after PreInitialize;
            // Initialize downloads the bundles itself.
            return new string[0];
        }

        protected override IEnumerator PreInitialize()
        {
            hotokeId = SingletonObject<TutorialCharacterJoinData>.Instance.hotokeId;
            // Subscribed before the base PreInitialize runs, so playback starts after
            // initialization completes.
            OnInitialized
                .Subscribe(_ =>
                {
                    DoPlayNewCharacter();
                });

            if (!isEnd(TUTORIAL_ADV_CHARACTER))
            {
                hotokeId = TUTORIAL_CHARACTER_CALL_HOTOKE_ID;
            }
            yield return base.PreInitialize();
        }

        protected override IEnumerator Initialize()
        {
            List<string> assetList = new List<string>();
            assetList.Add(AssetbundleID.CHARACTER_SOUNDS(hotokeId));
            assetList.Add(AssetbundleID.CHARACTER_COMMON(hotokeId));
            assetList.Add(AssetbundleID.GACHA_EFFECT);
            // The portrait bundle id uses the five-digit padded id, e.g. 35 becomes "00035".
            assetList.Add(AssetbundleID.GACHA_EFFECT_COMMON_PORTRAIT(string.Format("{0:00000}", hotokeId)));
            assetList.Add(AssetbundleID.GACHA_EFFECT_INTRODUCTION);
            yield return AssetBundleManager.DownloadAssetBundles(assetList.ToArray());

            // The parts read from the bundles just downloaded, so this must follow the download.
            yield return _parts.Load(hotokeId);
            yield return null;

            SoundManager.ChangeBGM(SoundConfigure.GetCommonBgmId(BgmId.ID_00007_GACHA), 0f, 1f);
        }

        public void DoPlayNewCharacter()
        {
            // Runs through MainThreadDispatcher with a completion callback, so the branch in
            // OnFinishNewCharacter runs once the timeline finishes.
            MainThreadDispatcher.StartCoroutine(_director.Play(() => OnFinishNewCharacter(_director)));
        }

        void OnFinishNewCharacter(PlayableDirector director)
        {
            if (!isEnd(TUTORIAL_ADV_CHARACTER))
            {
                UpdateTutorial();
            }
            else
            {
                SceneSystemManager.ChangeScene(SceneID.GACHATOP);
            }
        }

        IEnumerator TutorialSenario()
        {
            _advScene.SetActive(true);
            yield return null;

            yield return _advController.Initialize();
        }

        private void UpdateTutorial()
        {
            var request = new RequestTutorialUpdate() { flag = TUTORIAL_ADV_CHARACTER };
            Protocol_TutorialUpdate.Send(request, ReciveUpdateTutorial, true);
        }

        private void ReciveUpdateTutorial(ResponseCommon<ResponseTutorialUpdate> response)
        {
            // Setting the bit after the server answers makes the next pass through this scene take
            // the GACHATOP branch.
            GameData.Instance.responseHomeFirst.user.tutorial |= TUTORIAL_ADV_CHARACTER;
            SceneSystemManager.ChangeScene(SceneID.TUTORIAL);
        }

        protected override void Release()
        {
            if (_advScene != null)
            {
                Destroy(_advScene);
            }
        }
    }
}
