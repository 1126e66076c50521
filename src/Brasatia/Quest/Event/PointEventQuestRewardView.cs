/*
 * Shows the point rewards earned after an event quest, one reward per screen, and then sends the
 * player back to the quest scene. Initialize stores the quest, finish data and reward list, shows
 * the first reward and subscribes to taps on TapScreen. Each tap either offers the story dialog,
 * for a type 11 reward whose scenario has not just been played, or calls SetNextReawrd, which
 * drops the shown reward and shows the next one through UpdateShowData. When the list runs out,
 * ShowQuestEventDetail records in EventQuestContinueData where the quest scene should return,
 * destroys this view and changes scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.Object;
using Brasatia.Adv;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.QuestData;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace Brasatia.Quest.Event
{
    public class PointEventQuestRewardView : MonoBehaviour
    {
        public Image eventPointIconImage;
        public Text eventPointName;
        public Text achievementPoint;
        public Image getItemIcon;
        public Text RewardItemName;
        public Text getItemNum;
        public Image TapScreen;
        public GameObject rewardFront;
        public GameObject storyPlayDialog;
        public GameObject advPrefab;

        QuestMaster eventQuestMaster;
        FinishCommon eventFinishData;

        bool scenarioPlayCancelFlag;

        /// <summary>
        /// Format for the story name in the confirm dialog: an item named X is shown as 「X」.
        /// </summary>
        public const string confirmText = "「{0}」";

        /// <summary>
        /// Rewards still to show; the head of the list is the one on screen, and SetNextReawrd
        /// removes it once it has been passed.
        /// </summary>
        List<Brasatia.Protocol.DataFormat.QuestData.PointFinishEventsPoint_reward> pointRewardList;
        Brasatia.Protocol.DataFormat.QuestData.PointFinishEventsPoint_reward nowPointReward;

        /// <summary>
        /// Set when a played scenario finishes, so the next tap advances past the story reward
        /// instead of offering it again; every tap clears it afterwards.
        /// </summary>
        bool scenarioPlayFlag = false;

        QuestMaster EventQuest;
        FinishCommon FinishData;
        Brasatia.Protocol.DataFormat.QuestData.PointFinishEvents PointFinishEvents;
        /// <summary>
        /// Requires pointFinishEvents.point_reward to hold at least one entry, since First() throws
        /// on an empty sequence.
        /// </summary>
        public void Initialize(QuestMaster eventQuest, FinishCommon finishData, Brasatia.Protocol.DataFormat.QuestData.PointFinishEvents pointFinishEvents)
        {
            EventQuest = eventQuest;
            FinishData = finishData;
            PointFinishEvents = pointFinishEvents;
            var spriteAtr = AssetBundleManager.LoadAsset<SpriteAtlas>(AssetbundleID.COMMON, "COMMON");
            // The point icon is named after the event id, e.g. event 12 gives "pointItem_12_small"
            // from the COMMON atlas.
            eventPointIconImage.sprite = spriteAtr.GetSprite(string.Format("pointItem_{0}_small", eventQuest.event_id));
            // Point entries share their id with the event, so the event's row must exist in the
            // EventPoint master for its name.
            eventPointName.text = MasterDataManager.Data.EventPoint.Find(a => a.point_id == eventQuest.event_id).name;

            eventFinishData = finishData;

            pointRewardList = pointFinishEvents.point_reward;
            nowPointReward = pointRewardList.First();

            achievementPoint.text = nowPointReward.point.ToString();

            eventQuestMaster = eventQuest;

            AssetBundleLoadImage.Size tmpSize = AssetBundleLoadImage.Size.small;
            if(nowPointReward.object_type==5){
                tmpSize = AssetBundleLoadImage.Size.medium;
            }

            // GetSprite picks the bundle and sprite by object type; the size only chooses between
            // the small and big variants for types 1, 9, 11 and 12.
            getItemIcon.sprite = GetSprite(nowPointReward.object_id,nowPointReward.object_type, tmpSize);


            RewardItemName.text =  MasterData.GetObjectName(nowPointReward.object_id, nowPointReward.object_type);

            getItemNum.text = nowPointReward.object_quantity.ToString();


            // A type 11 reward gets the story dialog unless its scenario has just played; anything
            // else advances. E.g. the first tap on a story reward opens the dialog, and after
            // confirming and finishing the scenario the second tap advances.
            TapScreen.OnPointerClickAsObservable().Subscribe(o =>
            {

                if(nowPointReward.object_type==11 && !scenarioPlayFlag){
                    ShowScenarioPlayDialog();
                }else{
                    SetNextReawrd();
                }

                scenarioPlayFlag = false;
            });
        }


        /// <summary>
        /// The dialog prefab must have children named EventName, StoryName, ConfirmButton and
        /// CancelButton. Confirm plays the scenario and leaves the reward on screen; Cancel skips
        /// the scenario and advances at once.
        /// </summary>
        void ShowScenarioPlayDialog(){

            string itemName = MasterData.GetObjectName(nowPointReward.object_id, nowPointReward.object_type);

            var data = Instantiate(storyPlayDialog);
            HeaderManager.SetFrontUI(data);
            data.transform.Find("EventName").GetComponent<Text>().text = MasterDataManager.Data.Event.Find(a => a.event_id == EventQuest.event_id).name;
            data.transform.Find("StoryName").GetComponent<Text>().text = string.Format(confirmText, itemName);

            data.transform.Find("ConfirmButton").GetComponent<Button>().onClick.AddListener(() =>
            {
                var advObj = Instantiate(advPrefab);
                HeaderManager.SetFrontUI(advObj);
                var advController = advObj.GetComponent<AdvController>();

                // For a story reward the object id is the scenario id, handed over through
                // GameData.
                SingletonObject<GameData>.Instance.play_scenario_id = nowPointReward.object_id;

                // Attached before the scenario starts. On completion it destroys the player and
                // sets scenarioPlayFlag inside a scene transition; advancing still waits for the
                // next tap.
                advController.onAdvComplete += (object sender, EventArgs e) =>
                {
                    StartCoroutine(SceneSystemManager.Transition(() =>
                    {
                        Destroy(advObj);
                        scenarioPlayFlag = true;

                    }));
                };

                Destroy(data);
                StartCoroutine(SceneSystemManager.Transition(advController.Initialize()));
            });

            data.transform.Find("CancelButton").GetComponent<Button>().onClick.AddListener(() =>
            {
                Destroy(data);
                SetNextReawrd();
            });

        }



        /// <summary>
        /// event値でイベント クエスト詳細画面に遷移する
        /// </summary>
        void ShowQuestEventDetail()
        {
            // Builds the continue data that PointQuestController reads on the quest scene: with
            // backTarget EVENTDETAIL it reopens the detail of nextData's quest.
            var data = SingletonObject<EventQuestContinueData>.Instance;
            // The first quest in open, if there is one, becomes the next quest; otherwise the
            // current quest is kept with area 0.
            data.isContinue = eventFinishData.open.Count > 0;
            data.backTarget = BACKSCENE.EVENTDETAIL;
            if (eventFinishData.open.Count > 0)
            {
                var openData = eventFinishData.open[0];
                data.nextData = new NextQuestData()
                {
                    event_id = openData.event_id,
                    area_id = openData.area_id,
                    quest_id = openData.quest_id,
                    grade = openData.grade
                };
            }
            else
            {
                /// 次のデータがまだ開放されていない場合は終了ポイントに 
                /// area=0はエリアに所属してないクエストであることを現す
                var nowData = eventQuestMaster;
                data.nextData = new NextQuestData()
                {
                    event_id = eventQuestMaster.event_id,
                    area_id = 0,
                    grade = eventQuestMaster.grade,
                    quest_id = eventQuestMaster.quest_id
                };
            }

            // Max throws when the event has no rows in EventQuest. E.g. event quest ids 1 to 5 and
            // current quest 3: max 5 is at least 3, so the return goes to the event top; only a
            // current id above every event quest id keeps EVENTDETAIL.
            int max_quest_id = MasterDataManager.Data.EventQuest.Where(a => a.event_id == eventQuestMaster.event_id).Max(a => a.quest_id);
            Debug.Log("max_quest_id:" + max_quest_id);
            if (max_quest_id >= eventQuestMaster.quest_id)
            {
                data.backTarget = BACKSCENE.EVENTTOP;
            }

            Destroy(gameObject);

            SceneSystemManager.ChangeScene(SceneID.QUEST);


        }

        /// <summary>
        /// データが指定されなかった場合は最終をviewに渡して終了する
        /// </summary>
        void SetNextReawrd()
        {
            // Removes the reward that was on screen; an empty list then ends the sequence,
            // otherwise the new head is shown.
            pointRewardList.Remove(nowPointReward);

            if (pointRewardList == null || pointRewardList.Count == 0)
            {
                ShowQuestEventDetail();
            }
            else
            {
                nowPointReward = pointRewardList.First();
                UpdateShowData();
            }

        }

        void UpdateShowData()
        {
            // Turning rewardFront off and on again runs its enable callbacks anew, so the panel
            // behaves as freshly shown for each reward.
            rewardFront.SetActive(false);
            rewardFront.SetActive(true);

            eventFinishData = FinishData;

            // Point and quantity come from the response entry, while icon and name come from the
            // matching master reward row.
            achievementPoint.text = nowPointReward.point.ToString();

            // The master lookup matches on the event id, the object_id and the object_type;
            // First() throws when there is no match.
            var pointReward = MasterDataManager.Data.EventPointReward.Where(a => a.point_id == EventQuest.event_id && a.object_id == nowPointReward.object_id && a.object_type == nowPointReward.object_type).First();
            eventQuestMaster = EventQuest;

            AssetBundleLoadImage.Size tmpSize = AssetBundleLoadImage.Size.small;
            if(pointReward.object_type==5){
                tmpSize = AssetBundleLoadImage.Size.large;
            }
            getItemIcon.sprite = GetSprite(pointReward.object_id, pointReward.object_type, tmpSize);

            RewardItemName.text = MasterData.GetObjectName(pointReward.object_id, pointReward.object_type);

            getItemNum.text = nowPointReward.object_quantity.ToString();
        }

        /// <summary>
        /// Types 1, 2, 3, 9, 11 and 12 are sprites in the "Common" atlas of the COMMON bundle;
        /// types 5 and 6 are standalone sprites named by the object id in their own bundles; any
        /// other type gives null and leaves the icon empty. Only small picks the small variant.
        /// E.g. type 3 with id 42 gives "consumable_42"; type 12 with id 7 at medium size gives
        /// "pointItem_7_big".
        /// </summary>
        Sprite GetSprite(int object_id, int object_type, AssetBundleLoadImage.Size size)
        {
            string assetbundleName = null;
            string atlasName = null;
            string spriteName = null;

            switch (object_type)
            {
                case 1:
                    assetbundleName = AssetbundleID.COMMON;
                    atlasName = "Common";
                    spriteName = "item_houjyu_" + (size == AssetBundleLoadImage.Size.small ? "small" : "big");
                    break;
                case 3:
                    assetbundleName = AssetbundleID.COMMON;
                    atlasName = "Common";
                    spriteName = "consumable_" + object_id;
                    break;
                case 5:
                    assetbundleName = AssetbundleID.EVENTEQUIPICON;
                    atlasName = null;
                    spriteName = object_id.ToString();
                    break;

                case 6:
                    assetbundleName = AssetbundleID.SEATICON;
                    atlasName = null;
                    spriteName = object_id.ToString();
                    break;
                case 2:
                    assetbundleName = AssetbundleID.COMMON;
                    atlasName = "Common";
                    spriteName = "bill_" + object_id;
                    break;
                case 11:
                    assetbundleName = AssetbundleID.COMMON;
                    atlasName = "Common";
                    spriteName = "item_story_" + (size == AssetBundleLoadImage.Size.small ? "small" : "big");
                    break;
                case 9:
                    assetbundleName = AssetbundleID.COMMON;
                    atlasName = "Common";
                    spriteName = "item_scenery_" + (size == AssetBundleLoadImage.Size.small ? "small" : "big");
                    break;
                case 12:
                    assetbundleName = AssetbundleID.COMMON;
                    atlasName = "Common";
                    spriteName = "pointItem_" + object_id.ToString()+"_" + (size == AssetBundleLoadImage.Size.small ? "small" : "big");
                    break;
                default:
                    return null;
            }

            // A null atlas name means the sprite is loaded directly from the bundle by name.
            if (string.IsNullOrEmpty(atlasName))
            {
                return AssetBundleManager.LoadAsset<Sprite>(assetbundleName, spriteName);
            }
            else
            {
                return AssetBundleManager.LoadAsset<SpriteAtlas>(assetbundleName, atlasName).GetSprite(spriteName);
            }
        }
    }
}
