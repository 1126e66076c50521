/*
 * Shows a point event's banner, the player's point total, a row of quest nodes and the rewards of
 * the selected quest. SetEventData builds questList from every entry of data.EventQuest, rebuilds
 * one node per quest in that order and selects the first, so a node's position in
 * pointQuestNodeBuffer is its index in questList. Node clicks move currentQuestIndex, which
 * CurrentSelectEventQuestData reads when PointQuestController handles the select button. The
 * reward button opens a point reward popup over the header.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.MVC;
using CalbeTia.Object;
using Brasatia.Common.Master;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

using Brasatia.Quest;

namespace Brasatia.Quest.Event.Type2
{
    public class PointQuestView : ViewBase
    {
        public EventData Data
        {
            get;
            private set;
        }

        public IObservable<AbstractQuestData> OnSelectMission
        {
            get;
            private set;
        }

        public IObservable<AbstractQuestData> OnQuestMission
        {
            get;
            private set;
        }

        public IObservable<AbstractQuestData> OnRewardList
        {
            get;
            private set;
        }
        public IObservable<AbstractQuestData> OnUseBoostItem
        {
            get;
            private set;
        }

        public Image eventImage;

        public Image itemIconImage;
        public Text itemName;
        public Text itemNum;

        public Button rewardButton;
        public Button selectButton;

        int currentQuestIndex;
        List<EventQuestData> questList;

        PointQuestMissionView questMissionView;
        public GameObject questMissionViewHolder;
        public PointQuestMissionView questMissionViewPref;

        public QuestRewardIconElementList questRewardIconElementList;

        public PointQuestNode pointQuestNodePref;
        public GameObject iconHolder;

        List<PointQuestNode> pointQuestNodeBuffer;


        int lastClearQuestID = 0;

        public PointRewardPopup pointRewardPopupPref;

        PointRewardPopup pointRewardPopup;

        Subject<AbstractQuestData> onSelectMission;
        Subject<AbstractQuestData> onQuestSelect;
        Subject<AbstractQuestData> onRewardList;
        Subject<AbstractQuestData> onUseBoostItem;

        protected override IEnumerator Initialize()
        {
            questRewardIconElementList.Initialize();

            rewardButton.OnClickAsObservable().Subscribe(_ =>
            {
                // Only one popup exists at a time; once it has been destroyed, Unity's == treats
                // it as null and a new one can be created.
                if (pointRewardPopup == null)
                {
                    pointRewardPopup = Instantiate(pointRewardPopupPref);
                    HeaderManager.SetFrontUI(pointRewardPopup.gameObject);
                    pointRewardPopup.Initialize();

                    RectTransform rt;
                    rt = pointRewardPopup.gameObject.GetComponent<RectTransform>();
                    // Zero offsets make the popup's rect match its anchors, so with stretch
                    // anchors it covers its parent.
                    rt.offsetMin = Vector2.zero;
                    rt.offsetMax = Vector2.zero;
                    
                    


                    var masterData = MasterDataManager.Data;
                    // The popup gets the player's current points and every EventPointReward row
                    // sorted by number.
                    pointRewardPopup.Show(Data.Data.point,
                        MasterDataManager.Data.EventPointReward.OrderBy(each => each.number).ToList(), Data);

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

        public void SetEventData(EventData data, int defaultQuestID = 0)
        {

            // A null event leaves the previous contents on screen.
            if(data == null){
                return;
            }
            Data = data;

            /// イベントバナー
            var bannerSpritAtlas = AssetBundleManager.LoadAsset<SpriteAtlas>(
                    AssetbundleID.QUEST_EVENT(EventMaster.GetCurrentEventType),
                    string.Format("QuestEventType{0}", EventMaster.GetCurrentEventType));

            // Banner atlas and sprite come from EventMaster's current event type and id, not from
            // data.
            eventImage.sprite = bannerSpritAtlas.GetSprite(
                    string.Format("event_top_{0}", EventMaster.GetCurrentEventId));
           

            /// ポイント画像
            var spriteAtr = AssetBundleManager.LoadAsset<SpriteAtlas>(AssetbundleID.COMMON, "COMMON");
            // The point icon uses the big variant, e.g. event 12 gives "pointItem_12_big".
            itemIconImage.sprite = spriteAtr.GetSprite(string.Format("pointItem_{0}_big", data.EventID));
            itemName.text = MasterDataManager.Data.EventPoint.Find(a => a.point_id == data.EventID).name;
            itemNum.text = data.Data.point.ToString();

            /// クエスト候補を作る
            questList = new List<EventQuestData>();
            foreach (var gradePair in data.EventQuest)
            {
                questList.AddRange(gradePair.Value.QuestList);
            }

            // Nodes must exist before SetQuestIdx indexes them; an empty questList makes index 0
            // throw.
            SetQuestNode();
            SetQuestIdx(0);
            // GetItemList must return a value for the selected quest, because .Value throws on an
            // empty Nullable.
            questRewardIconElementList.UpdateElement(CurrentSelectEventQuestData().GetItemList().Value.list);

        }

        void SetQuestIdx(int index)
        {
            currentQuestIndex = index;

            // Every node is deselected first, so exactly one stays selected.
            pointQuestNodeBuffer.ForEach(a => a.Select(false));
            pointQuestNodeBuffer[index].Select(true);
        }

        public EventQuestData CurrentSelectEventQuestData()
        {
            return questList[currentQuestIndex];
        }


        void SetQuestNode()
        {
            // Destroy takes effect at the end of the frame, so old nodes disappear only then,
            // while the buffer is emptied right away.
            DeleteQuestNode();

            if (pointQuestNodeBuffer == null)
            {
                pointQuestNodeBuffer = new List<PointQuestNode>();
            }
            pointQuestNodeBuffer.Clear();

            foreach (var eventQuestData in questList)
            {
                var questNode = Instantiate(pointQuestNodePref, iconHolder.transform);
                questNode.transform.localPosition = Vector3.zero;
                questNode.transform.localScale = Vector3.one;
                questNode.SetData(eventQuestData);

                questNode.button.OnClickAsObservable().Subscribe(_ =>
                {
                    // The index is the node's position in the row, which matches the quest list order.
                    currentQuestIndex = pointQuestNodeBuffer.IndexOf(questNode);
                    pointQuestNodeBuffer.ForEach(each => each.Select(false));
                    questNode.Select(true);
                    questRewardIconElementList.UpdateElement(CurrentSelectEventQuestData().GetItemList().Value.list);
                });

                pointQuestNodeBuffer.Add(questNode);
            }

        }

        void DeleteQuestNode()
        {
            foreach (Transform node in iconHolder.transform)
            {
                Destroy(node.gameObject);
            }
        }

        public GameObject GetQuestTypeSelectTabObj() {
            // GameObject.Find only returns active objects, so the tab must be visible when this is
            // called.
            return GameObject.Find("QuestTypeSelectTab");
        }
    }


}
