/*
 * Runs the sign-up tutorial by checking the tutorial progress flags in a fixed order and resuming
 * at the first one not yet cleared. Depending on that flag it shows the profile form, plays a
 * scenario whose callback leads to a battle or another scene, or changes scene directly.
 * Initialize builds the profile controller and then starts AssignTutorial. Each scenario goes
 * through CreateAdv and PrepareAdv, which run the callback when the scenario completes. The battle
 * steps fill the shared QuestSallyData singleton with a fixed party and a response read from JSON
 * in the tutorial bundle, then switch to the battle scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalbeTia.MVC;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UniRx;
using CalbeTia;
using CalbeTia.Sound;
using CalbeTia.Manager;
using CalbeTia.Object;
using Brasatia;
using Brasatia.Adv;
using Brasatia.Option;
using Brasatia.Quest;
using Brasatia.Tutorial;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Tutorial.Update;
using Brasatia.Protocol.Quest.Sally;
using Brasatia.Common.Master;

namespace Brasatia.Tutorial {
    /// <summary>
    /// Scene controller whose only requested bundle is the tutorial bundle; Release does nothing.
    /// </summary>
    public class TutorialSignUpController : ControllerBase {

        /// <summary>
        /// Prefab cloned under tutorialPorfileViewHolder in Initialize; the clone is kept in
        /// tutorialProfileController and reused whenever the profile step is shown.
        /// </summary>
        public TutorialProfileController tutorialProfileControllerPref;
        public GameObject tutorialPorfileViewHolder;
        public GameObject advPrefab;
        /// <summary>
        /// Opening movie player; it is activated in AfterScenario and hidden again by EndOpening
        /// and ShowTutorialProfileView.
        /// </summary>
        public VideoPlayer openingPlayer;
        TutorialProfileController tutorialProfileController;
        /// <summary>
        /// Overlay hidden while the movie plays and while the profile form is up, and shown again
        /// when either finishes.
        /// </summary>
        public Image overlayImage;

        protected override string[] GetRequiredAssetBundles ()
        {
            // TransitionBattle1 and TransitionBattle2 load their sally JSON text assets from this
            // bundle.
            return new string[] { AssetbundleID.TUTORIAL };
        }

        /// <summary>
        /// Only the first uncleared flag is acted on, so clearing one flag and running this again
        /// moves on by one step. Example: PROFILE and BATTLE_1 cleared but BATTLE_2 not gives
        /// scenario 3 and then TransitionBattle2.
        /// </summary>
        IEnumerator AssignTutorial () {
            //フェード中にプログレスを送ってしまわないように。
            yield return SceneSystemManager.WaitForEndTransition();
            // The profile branch starts no scenario; the profile view's completion sets PROFILE
            // and runs this coroutine again.
            if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.PROFILE))
            {
                //プロフィール
                ShowTutorialProfileView();
                yield break;
            }
            else if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.BATTLE_1))
            {
                //戦闘1回目
                StartCoroutine(CreateAdv(1, AfterScenario));
                // The scenario runs on its own coroutine, so this one ends at once.
                yield break;
            }
            else if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.BATTLE_2))
            {
                //戦闘2回目
                StartCoroutine(CreateAdv(3, TransitionBattle2));
                yield break;
            }
            else if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.EVENT_1))
            {
                //イベント1回目
                StartCoroutine(CreateAdv(4, CharacterJoin));
                yield break;
            }
            else if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.CHARCTER_SELECT))
            {
                //キャラ選択：あまたを挿げる
                StartCoroutine(CreateAdv(5, CharacterSelect));
                yield break;
            }
            else if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.GACHA))
            {
                //育成リーダー設定へ
                yield return null;
                // The gacha and formation branches wait one frame before changing scene.
                SceneSystemManager.ChangeScene(SceneID.GACHATOP);
            }
            else if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.FORMATION) ||
                        !GameData.CheckClearTutorialFlag(Consts.TutorialProgress.EQUIP) ||
                        !GameData.CheckClearTutorialFlag(Consts.TutorialProgress.SEAT)
                     )
            {
                //イベント2回目
                yield return null;
                SceneSystemManager.ChangeScene(SceneID.FORMATION);
            }
            else if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.SALLY))
            {
                //出陣チュートリアル
                StartCoroutine(CreateAdv(68, () =>
                {
                    // Scenario 68's callback only switches to the quest scene and sets no flag
                    // here.
                    CalbeTia.Manager.SceneSystemManager.ChangeScene(CalbeTia.SceneID.QUEST);
                    return;
                }));
                yield break;
            }
            else
            {
                //ホームへ移動
                yield return null;
                // Reached only when every flag checked above is cleared.
                SceneSystemManager.ChangeScene(SceneID.HOME);
                yield break;
            }
        }

		void CharacterJoin() {
			SceneSystemManager.ChangeScene (SceneID.CHARACTERJOIN);
		}

		void CharacterSelect() {
			SceneSystemManager.ChangeScene (SceneID.CHARACTERSELECT);
		}

		/// <summary>
		/// BATTLE_1 is marked cleared before the battle is set up, so a later AssignTutorial run
		/// skips the first-battle branch.
		/// </summary>
		void TransitionBattle2()
        {
            GameData.UpdateUserTutorialFlag(Consts.TutorialProgress.BATTLE_1);
            SingletonObject<QuestSallyData>.Instance.partyNo = 1;
            SingletonObject<QuestSallyData>.Instance.leader_slotNo = 1;
            SingletonObject<QuestSallyData>.Instance.isFirstSally = false;
            // Picks quest 1 of area 1, while TransitionBattle1 uses quest 3 of the same area.
            QuestMaster quest = MasterDataManager.Data.Quest.Find((QuestMaster each) => each.area_id == 1 && each.quest_id == 1);
            SingletonObject<QuestSallyData>.Instance.questData = new QuestData(quest, 1);

            // No server call is made: the sally response is deserialized from the
            // "tutorial_quest_sally_2" text asset, and playerData is then read from inside that
            // response.
            SingletonObject<QuestSallyData>.Instance.response = JsonUtility.FromJson<ResponseQuestSally>(AssetBundleManager.LoadAsset<TextAsset>(AssetbundleID.TUTORIAL, "tutorial_quest_sally_2").text);
            SingletonObject<QuestSallyData>.Instance.playerData = SingletonObject<QuestSallyData>.Instance.response.common.battle.member.player;
            UserEquip userEquip = new UserEquip();
            // One piece of equipment, id 49 with serial 1. The same value 1 is given as
            // equip_slot1 of the first party member below.
            userEquip.equip_id = 49;
            userEquip.serial_id = 1;
            SingletonObject<QuestSallyData>.Instance.equipData = new List<EquipData>() { new EquipData(userEquip) };

            // Six slots, with four members filled and the last two null; only hotoke 35 gets
            // equip_slot1 = 1.
            SingletonObject<QuestSallyData>.Instance.partyData = new List<HotokeData>() { CreateUserHotoke(35, 1),
                                                                                          CreateUserHotoke(5),
                                                                                          CreateUserHotoke(12),
                                                                                          CreateUserHotoke(13),
                                                                                          null,
                                                                                          null };

            SceneSystemManager.ChangeScene(SceneID.BATTLE);
        }

        /// <summary>
        /// Builds a HotokeData from a bare UserHotoke. When searialID is omitted, equip_slot1 is 0.
        /// </summary>
        HotokeData CreateUserHotoke(int hotokeID, int searialID = 0)
        {
            var data = new UserHotoke();
            data.hotoke_id = hotokeID;
			data.equip_slot1 = searialID;
            return new HotokeData(data);
        }


        /// <summary>
        /// Plays the opening movie
        /// </summary>
        /// <param name="player">Player.</param>
        void PlayOpening(VideoPlayer player) {
            //前回のチュートリアルで未読ボイスがあったら止める。
            SoundManager.Stop(SoundType.VOICE);
            // Runs when the player finishes preparing. Voice and SE are stopped and the sound
            // manager is paused before the movie starts.
            SoundManager.Stop(SoundType.SE);
            SoundManager.Pause();
            overlayImage.gameObject.SetActive(false);
            // Detaches itself so the handler fires for this preparation only.
            player.prepareCompleted -= PlayOpening;
            player.Play();
        }

        /// <summary>
        /// Ends the opening movie
        /// </summary>
        /// <param name="player">Player.</param>
        void EndOpening(VideoPlayer player) {
            // Resumes what PlayOpening paused.
            SoundManager.Resume();
            // Detaches so the end of the movie triggers the follow-up only once.
            player.loopPointReached -= EndOpening;
            openingPlayer.gameObject.SetActive(false);
            overlayImage.gameObject.SetActive(true);
            // After the movie, scenario 2 plays and its completion starts the first battle.
            StartCoroutine (CreateAdv (2, TransitionBattle1));
        }

        void ShowTutorialProfileView() {
            // Hides the movie and overlay so only the profile form shows.
            openingPlayer.gameObject.SetActive(false);
            overlayImage.gameObject.SetActive(false);

            tutorialProfileController.root.SetActive(true);
            // Take(1) handles just the first completion. That completion sets PROFILE, restores
            // the overlay and reruns AssignTutorial, which then reaches the BATTLE_1 check.
            tutorialProfileController.OnComplete
                                     .Take(1)
                                     .Subscribe(_ =>
            {
                GameData.UpdateUserTutorialFlag(Consts.TutorialProgress.PROFILE);
                overlayImage.gameObject.SetActive(true);
                StartCoroutine(AssignTutorial());
                return;
            });
        }

        /// <summary>
        /// Callback of scenario 1. The movie URL is the static asset URL with "/movie/opening.mp4"
        /// appended; the movie renders to the main camera.
        /// </summary>
        void AfterScenario() {
            openingPlayer.gameObject.SetActive(true);

			var bundleUrl = FrameworkConfigure.ASSET_STATIC_URL;

			bundleUrl += "/movie/opening.mp4";

			openingPlayer.targetCamera = CameraSystemManager.Instance.mainCamera;
			openingPlayer.url = bundleUrl;
            // Movie audio track 0 plays through the audio source of the first SE player, so at
            // least one SE player must exist. Its volume is set from the BGM option.
            openingPlayer.SetTargetAudioSource(0, SoundManager.GetTargetPlayers(SoundType.SE)[0].GetSoundPlayer());
			openingPlayer.GetTargetAudioSource(0).volume = OptionPrefs.volumeData.BGM;
            // Both handlers are attached before Prepare so that completion of preparation starts
            // playback.
            openingPlayer.prepareCompleted += PlayOpening;
			openingPlayer.loopPointReached += EndOpening;

			// If Prepare throws, the exception is logged and EndOpening is called directly,
			// skipping the movie and going on to scenario 2.
			try{
				openingPlayer.Prepare ();
			}
			catch(Exception e)
			{
				Debug.Log (e);
				EndOpening (openingPlayer);
			}
        }

        /// <summary>
        /// First battle: quest 3 of area 1, no equipment, a lone hotoke 35 followed by five null
        /// slots, and the response from "tutorial_quest_sally_1". No flag is updated here.
        /// </summary>
        void TransitionBattle1()
        {
            SingletonObject<QuestSallyData>.Instance.partyNo = 1;
            SingletonObject<QuestSallyData>.Instance.leader_slotNo = 1;
            SingletonObject<QuestSallyData>.Instance.isFirstSally = false;
            QuestMaster quest = MasterDataManager.Data.Quest.Find((QuestMaster each) => each.area_id == 1 && each.quest_id == 3);
            SingletonObject<QuestSallyData>.Instance.questData = new QuestData(quest, 1);
            SingletonObject<QuestSallyData>.Instance.equipData = new List<EquipData>() {  };

            SingletonObject<QuestSallyData>.Instance.response = JsonUtility.FromJson<ResponseQuestSally>(AssetBundleManager.LoadAsset<TextAsset>(AssetbundleID.TUTORIAL, "tutorial_quest_sally_1").text);
            SingletonObject<QuestSallyData>.Instance.playerData = SingletonObject<QuestSallyData>.Instance.response.common.battle.member.player;
            UserHotoke userHotoke = new UserHotoke();
            userHotoke.hotoke_id = 35;
                SingletonObject<QuestSallyData>.Instance.partyData = new List<HotokeData>() { new HotokeData(userHotoke), null, null, null, null, null };

            SceneSystemManager.ChangeScene(SceneID.BATTLE);
        }

        /// <summary>
        /// Hides the header and waits for the profile controller to initialize before
        /// AssignTutorial can show it.
        /// </summary>
        protected override IEnumerator Initialize()
        {
            HeaderManager.controller.headerVisible = false;
            tutorialProfileController = Instantiate(tutorialProfileControllerPref, tutorialPorfileViewHolder.transform);
            yield return StartCoroutine(tutorialProfileController.Initialize());
            StartCoroutine(AssignTutorial());
        }

        IEnumerator CreateAdv(int scenario_id, Action callback = null)
        {
            // Waits until the transition has finished running PrepareAdv. The callback runs later,
            // when the scenario completes.
            yield return StartCoroutine(SceneSystemManager.Transition(PrepareAdv(scenario_id, callback)));
        }

        /// <summary>
        /// Clones the scenario prefab and stores scenario_id in GameData.Instance.play_scenario_id
        /// before awaiting the AdvController's Initialize.
        /// </summary>
        IEnumerator PrepareAdv(int scenario_id, Action callback)
        {
            var tmp = Instantiate(advPrefab);
            GameData.Instance.play_scenario_id = scenario_id;
            var controller = tmp.GetComponent<AdvController>();
            // On completion the clone is destroyed first, then the callback runs if one was given.
            controller.onAdvComplete += delegate
            {
                Destroy(tmp);
                if (callback != null)
                {
                    callback();
                }
            };
            HeaderManager.SetFrontUI(tmp);
            yield return controller.Initialize();
        }

        protected override void Release()
        {
        }
    }
}
