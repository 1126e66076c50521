/*
 * Shows one event's quests one at a time, letting the player step through the open or cleared
 * grade-1 quests and see each one's details, reward icons and the next clear reward. SetEventData
 * fills the list and picks the starting quest. The four step buttons go through QuestLevelChange
 * into SetQuestIdx, which redraws everything. Initialize wires the buttons and creates the icon
 * pool, so it must run before SetEventData. The reward button opens a single clear-reward popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalbeTia.Manager;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Quest.Event.Type1;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Quest.Event.Type1
{
    /// <summary>
    /// EventType1に関するクラス
    /// </summary>
    public class EventType1View : CalbeTia.MVC.ViewBase
    {
        [SerializeField]
        public Text eventName;
        [SerializeField]
        public Button upButton1, upButton2;
        [SerializeField]
        public Button dwButton1, dwButton2;
        [SerializeField]
        public Text questLevel;
        [SerializeField]
        public Text maxLevel;
        [SerializeField]
        public Text questName;
        [SerializeField]
        public Text pollution;
        [SerializeField]
        public ElementSymbolImage elementImage;
        [SerializeField]
        public QuestDifficulityAttacher difficulity;
        [SerializeField]
        public GridLayoutGroup rewardIconHolder;
        [SerializeField]
        public Button rewardButton;
        [SerializeField]
        public Button selectButton;
        [SerializeField]
        public Image eventImage;
        [SerializeField]
        public Text description;

        /// <summary>
        /// Holds only open or cleared quests, in the order GetGradeQuest returns them, and
        /// currentQuestIndex indexes into it.
        /// </summary>
        private List<EventQuestData> questList;
        private int currentQuestIndex;
        public ClearRewardPop clearRewardPopupPref;
        /// <summary>
        /// quest_id of the last cleared quest in questList, or 0 when none is cleared. It drives
        /// the progress text, the next reward and the popup.
        /// </summary>
        private int lastClearQuestID;
        private ClearRewardPop clearRewardPopup;
        /// <summary>
        /// Pool of reward icons reused across quest changes. It grows as needed and is never
        /// shrunk; spare icons are only hidden.
        /// </summary>
        private List<CommonIconImageAttacher> rewardItemIconBuffer;
        public EventNextRewardElement nextElement;

        public EventType1View()
        {
        }

        public EventData Data { get; private set; }

        public void SetEventData(EventData data, int defaultQuestID = 0)
        {
            this.Data = data;

            this.eventName.text = data.GetMaster().name;

            // NOTE: 受注可能なクエストリスト
            questList = data.GetGradeQuest(1)
                .QuestList
                .Where(each => each.GetClearStatus == AbstractQuestData.ClearStatus.open || each.GetClearStatus == AbstractQuestData.ClearStatus.clear)
                .ToList();

            EventQuestData lastClearQuest = questList.FindLast(each => each.IsClear());

            this.lastClearQuestID = lastClearQuest != null ? lastClearQuest.GetMaster().quest_id : 0;

            // Progress text reads cleared/total, so last clear id 3 of 20 quests shows "3/20".
            this.maxLevel.text = this.lastClearQuestID.ToString();
            this.maxLevel.text += "/" + data.GetMaster().quest_num.ToString();


            var current = data.GetCurrentQuestID(1);
            // Treats the current quest id as a 1-based position in questList, so id 4 selects
            // index 3.
            SetQuestIdx(current - 1);
            SetNextClearRewardInfo();
        }

        private void QuestLevelChange(int v)
        {
            // Clamps the new index between 0 and the last open-or-cleared index. With 9 quests at
            // index 5, +10 gives min(15, 8) = 8 and -10 gives max(-5, 0) = 0.
            SetQuestIdx(Mathf.Max(Mathf.Min(currentQuestIndex + v, questList.FindLastIndex(each => each.GetClearStatus == AbstractQuestData.ClearStatus.open || each.GetClearStatus == AbstractQuestData.ClearStatus.clear)), 0));
        }

        private void SetQuestIdx(int index)
        {
            currentQuestIndex = index;
            this.questName.text = questList[index].GetMaster().name;
            // The quest id is padded to two digits, so 7 shows as "07".
            this.questLevel.text = questList[index].GetMaster().quest_id.ToString().PadLeft(2, '0');
            this.pollution.text = questList[index].GetMaster().pollution.ToString();
            this.elementImage.Id = questList[index].GetMaster().enemy_attribute;
            this.elementImage.Load();
            this.difficulity.SetDifficulity(questList[index].GetMaster().difficulty);
            this.description.text = questList[index].GetMaster().description;

            // Up buttons are disabled on the last selectable quest and down buttons on the first,
            // matching the clamp in QuestLevelChange.
            upButton1.interactable = upButton2.interactable = currentQuestIndex != questList.FindLastIndex(each => each.GetClearStatus == AbstractQuestData.ClearStatus.open || each.GetClearStatus == AbstractQuestData.ClearStatus.clear);
            dwButton1.interactable = dwButton2.interactable = currentQuestIndex != 0;

            this.rewardItemIconBuffer.ForEach(each => each.gameObject.SetActive(false));

            // GetItemList is nullable and .Value needs it to hold a value, so every quest shown
            // here needs an item list.
            var itemList = questList[index].GetMaster().GetItemList.Value.list;

            for (int i = 0; i < itemList.Count; i++)
            {
                // Creates a new icon object under the grid only when the pool has fewer than i + 1
                // entries; otherwise it reuses the existing one.
                if (rewardItemIconBuffer.Count < i + 1)
                {
                    GameObject obj = new GameObject();
                    obj.transform.SetParent(this.rewardIconHolder.transform, false);
                    rewardItemIconBuffer.Add(obj.AddComponent<CommonIconImageAttacher>());
                }
                rewardItemIconBuffer[i].gameObject.SetActive(true);
                rewardItemIconBuffer[i].Load(itemList[i].object_id, itemList[i].object_type, AssetBundleLoadImage.Size.small);
            }

        }
        public EventQuestData CurrentSelectEventQuestData()
        {
            return questList[currentQuestIndex];
        }
        public void SetNextClearRewardInfo()
        {
            var data = CurrentSelectEventQuestData();

            var eventData = data.GetEventMaster();
            var currentFloor = lastClearQuestID;
            // When the last cleared id equals the event's quest count, there is no next reward and
            // the text reads なし.
            if (currentFloor == eventData.quest_num)
            {
                nextElement.itemName.text = "なし";
            }
            else
            {
                // The next reward belongs to the quest after the last cleared one, so cleared 3
                // gives quest 4. First throws if the master has no such row.
                var eventQuestClearRewardMaster = MasterDataManager.Data.EventQuestClearReward.First(a => a.event_id == eventData.event_id && a.quest_id == currentFloor + 1);
                nextElement.SetData(eventQuestClearRewardMaster);
            }
        }

        protected override IEnumerator Initialize()
        {
            // The first up and down buttons step by 10, the second pair by 1.
            this.upButton1.OnClickAsObservable().Subscribe(_ => QuestLevelChange(10)).AddTo(this);
            this.upButton2.OnClickAsObservable().Subscribe(_ => QuestLevelChange(1)).AddTo(this);
            this.dwButton1.OnClickAsObservable().Subscribe(_ => QuestLevelChange(-10)).AddTo(this);
            this.dwButton2.OnClickAsObservable().Subscribe(_ => QuestLevelChange(-1)).AddTo(this);


            this.rewardItemIconBuffer = new List<CommonIconImageAttacher>();

            this.rewardButton.OnClickAsObservable().Subscribe(_ =>
            {
                // Creates the popup only once, and later clicks do nothing while it exists.
                // Unity's null check lets the next click recreate it after it is destroyed.
                if (clearRewardPopup == null)
                {
                    clearRewardPopup = Instantiate(clearRewardPopupPref);
                    HeaderManager.SetFrontUI(clearRewardPopup.gameObject);
                    clearRewardPopup.Initialize();

                    RectTransform rt = clearRewardPopup.
                        gameObject.GetComponent<RectTransform>();

                    // Zero offsets put the popup's edges on its anchors, so it fills the area the
                    // anchors span.
                    Vector2 offset = Vector2.zero;
                    clearRewardPopup.gameObject.GetComponent<RectTransform>().offsetMin = offset;
                    rt.offsetMax = offset;

                    // Passes the last cleared id and all clear rewards of this event, sorted by
                    // quest_id.
                    clearRewardPopup.Show(lastClearQuestID, MasterDataManager.Data.EventQuestClearReward.FindAll(each => each.event_id == this.Data.EventID).OrderBy(each => each.quest_id).ToList());
                }
            }).AddTo(this);
            yield return null;
        }
        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        protected override void Release()
        {
        }
    }
}
