/*
 * Clear screen shown after an event quest. It shows the quest's background, the event and quest
 * names and its first clear reward, then waits for a tap. A tap ends the event on its last quest,
 * offers a story playback dialog when the reward's object_type is 11, or otherwise moves on. Every
 * path ends in ShowQuestEventDetail, which writes the next quest and return target into
 * EventQuestContinueData before changing to the quest scene, where EventType1Controller reads
 * them.
 */
using System;
using Brasatia.Protocol.DataFormat.QuestData;
using UnityEngine.UI;
using CalbeTia;
using Brasatia.Common;
using UniRx.Triggers;
using UnityEngine;
using UniRx;
using Brasatia.Common.Master;
using SceneID = CalbeTia.SceneID;
using CalbeTia.Object;
using Brasatia.Adv;
using System.Linq;
using CalbeTia.Manager;

namespace Brasatia.Quest.Event
{
    public class EventQuestRewardView : MonoBehaviour
    {
        [SerializeField] public Image background;
        [SerializeField] public Image upperImage;
        [SerializeField] public Text eventName;
        [SerializeField] public Text questName;

        [Header("ゲット品")]
        [SerializeField]
        public GameObject getItemObj;
        [SerializeField]
        public CommonIconImageAttacher getItemIcon;
        [SerializeField]
        public Text getItemNum;

        [SerializeField] public Text slayerItemNum;
        [SerializeField] public Image TapScreen;

        [Header("ストーリー再生選択ボタン")]
        public GameObject storyPlayDialog;

        [Header("再生するADVオブジェクト")]
        public GameObject advPrefab;

        /// <summary>
        /// Set in Initialize and read by the tap handler and ShowScenarioPlayDialog.
        /// </summary>
        EventQuestClearRewardMaster reward;
        QuestMaster eventQuestMaster;
        FinishCommon eventFinishData;
        /// <summary>
        /// Set when the story dialog is cancelled, so later taps skip the dialog and go to
        /// ShowQuestEventDetail.
        /// </summary>
        bool scenarioPlayCancelFlag;

        /// <summary>
        /// Filled with the reward's object name in ShowScenarioPlayDialog.
        /// </summary>
        public const string confirmText = "「{0}」を開放しました";

        /// <summary>
        /// The first tap subscription; ShowEventAllClear disposes it before subscribing its own
        /// handler.
        /// </summary>
        IDisposable tapclick;
 
        public void Initialize(QuestMaster eventQuest, FinishCommon finishData)
        {
            background.SetSpriteByAsset(AssetbundleID.QUEST_EVENT_EVENTBACKGROUND(eventQuest.event_id, eventQuest.quest_id.ToString()), eventQuest.quest_id.ToString());

            EventMaster em = MasterDataManager.Data.Event.First((EventMaster a) => { return a.event_id == eventQuest.event_id; });
            eventName.text = em.name;
            questName.text = eventQuest.name;
            eventFinishData = finishData;

            // 他では参照しないので、とりあえず生成箇所で取得
            reward = MasterDataManager.Data.EventQuestClearReward
                .Where((EventQuestClearRewardMaster a) => { return a.event_id == eventQuest.event_id && a.grade == 1 && a.quest_id == eventQuest.quest_id; })
                .First((EventQuestClearRewardMaster a) => { return a.number == 1; });

            eventQuestMaster = eventQuest;
            Debug.Log("id:" + reward.object_id + " object_type:" + reward.object_type);

            getItemIcon.Load(reward.object_id, reward.object_type, AssetBundleLoadImage.Size.medium);
            getItemNum.text = "×" + reward.object_quantity;

            slayerItemNum.gameObject.SetActive(false);

            //ゲットアイテム表示が終わるまでは、画面タッチ制御
            tapclick = TapScreen
            .OnPointerClickAsObservable()
            .Subscribe(o => 
            {
                // Highest quest_id over all quests of this event across every grade; for example,
                // with quests 1 to 10, clearing quest 10 ends the event.
                var lastEventQuest = MasterDataManager.Data.EventQuest
                .Where(a => a.event_id == eventQuest.event_id)
                .Max(a => a.quest_id);
        
                if (eventQuest.quest_id == lastEventQuest)
                {
                    ShowEventAllClear(eventQuest);
                }
                else if (reward.object_type == 11 && !scenarioPlayCancelFlag)
                {
                    ShowScenarioPlayDialog();
                }
                else
                {
                    ShowQuestEventDetail();
                }
            });
        }

        private void ShowScenarioPlayDialog()
        {
            string scenarioName = MasterData.GetObjectName((int)reward.object_id, (int)reward.object_type);

            // The dialog is created under this view, and its texts and buttons are found by child
            // name.
            GameObject tmpPopup = Instantiate<GameObject>(storyPlayDialog, this.transform);
            tmpPopup.transform.Find("OpenScenarioMsg").GetComponent<Text>().text = 
                string.Format(confirmText, scenarioName);
            tmpPopup.transform.Find("ConfirmButton").GetComponent<Button>().onClick.AddListener(() =>
            {
                GameObject tmp = Instantiate<GameObject>(advPrefab);
                HeaderManager.SetFrontUI(tmp);
                AdvController tmpadv = tmp.GetComponent<AdvController>();
                // The reward's object_id is stored in the shared GameData as the scenario to play
                // before the ADV is initialized.
                SingletonObject<GameData>.Instance.play_scenario_id = reward.object_id;
                tmpadv.onAdvComplete += delegate (object sender, EventArgs e)
                {
                    // After the ADV finishes, a transition removes it, hides the tap catcher and
                    // moves on to the quest detail.
                    StartCoroutine(SceneSystemManager.Transition(() =>
                    {
                        Destroy(tmp);
                        TapScreen.gameObject.SetActive(false);
                        ShowQuestEventDetail();
                        return;
                    }));
                };

                //ADVの初期化が終わるまで画面を明るくしたくないので、Initializeを画面遷移の中に埋め込む
                StartCoroutine(SceneSystemManager.Transition(tmpadv.Initialize()));
            });
            tmpPopup.transform.Find("CancelButton").GetComponent<Button>().onClick.AddListener(() =>
            {
                Destroy(tmpPopup);
                scenarioPlayCancelFlag = true;
                return;
            });
        }

        private void ShowQuestEventDetail()
        {
            EventQuestContinueData cd = SingletonObject<EventQuestContinueData>.Instance;

            // isContinue is true only when the finish data lists at least one opened quest, and
            // the first such entry becomes the next quest; otherwise the quest just cleared is
            // kept.
            cd.isContinue = eventFinishData.open.Count > 0;
            cd.backTarget = BACKSCENE.EVENTDETAIL;

            if (eventFinishData.open.Count > 0)
            {
                FinishCommonOpen co = eventFinishData.open[0];
                cd.nextData = new NextQuestData()
                {
                    event_id = co.event_id,
                    area_id = co.area_id,
                    quest_id = co.quest_id,
                    grade = co.grade
                };
            }
            else
            {
                cd.nextData = new NextQuestData()
                {
                    event_id = eventQuestMaster.event_id,
                    area_id = 0,
                    grade = eventQuestMaster.grade,
                    quest_id = eventQuestMaster.quest_id
                };
            }

            var lastEventQuest = MasterDataManager.Data.EventQuest.Where(a => a.event_id == eventQuestMaster.event_id).Max(a => a.quest_id);
            // Clearing the event's last quest returns to the event top instead of the detail; for
            // example, last 10 and current 10 gives EVENTTOP.
            if (lastEventQuest <= eventQuestMaster.quest_id)
            {
                cd.backTarget = BACKSCENE.EVENTTOP;
            }
        
            SceneSystemManager.ChangeScene(SceneID.QUEST);
        }

        public void ShowEventAllClear(QuestMaster eventQuest)
        {
            // The all-clear background uses the asset name formed from quest_id followed by -2,
            // for example 10-2.
            string tmpStr = string.Format("{0}-2", eventQuest.quest_id);
            background.SetSpriteByAsset(
                AssetbundleID.QUEST_EVENT_EVENTBACKGROUND(eventQuest.event_id, tmpStr),tmpStr);

            upperImage.gameObject.SetActive(false);
            eventName.gameObject.SetActive(false);
            questName.gameObject.SetActive(false);
            getItemObj.SetActive(false);
            // Disposing the first subscription keeps taps from running the last-quest check again;
            // the new subscription only goes to the detail.
            tapclick.Dispose();

            TapScreen.OnPointerClickAsObservable().Subscribe(o =>
            {
                ShowQuestEventDetail();
            });
        }
    }
}
