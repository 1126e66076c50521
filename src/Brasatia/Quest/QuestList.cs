/*
 * Shows the quests of one area grade as selectable nodes and keeps a detail panel in step with the
 * selected node. SetArea hands the grade's quest list to UpdateElement, which rebuilds the nodes
 * sorted by quest ID, and then SetArea picks which node to select. Each SelectElement call
 * refreshes the mission status images, the guest hotoke icon, the reward icons and the sally
 * button. Initialize must run first, since it creates the subjects, the hotoke icon and the button
 * subscriptions. Button clicks publish the data of the first selected node through OnSelectMission
 * or OnQuestSelect.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Brasatia.Common;
using CalbeTia;
using CalbeTia.Object;
using Brasatia.Common.Master;

namespace Brasatia.Quest
{
    public abstract class QuestList : ElementList<QuestNode, AbstractQuestData>
    {
        public QuestModel model;
        public Button missionButton;
        public Button selectButton;
        public Image[] missionStatusImageList;
        public Sprite openStatus;
        public Sprite clearStatus;
        public Sprite lockStatus;
        public HotokeIcon hotokeIconPref;
        public GameObject hotokeIconHolder;
        public QuestRewardIconElementList questRewardIconElementList;
        public ScrollRect scrollRect;
        public Button returnButton;
        
        HotokeIcon hotokeIcon;
        public Subject<AbstractQuestData> OnQuestSelect = new Subject<AbstractQuestData>();

        /// <summary>
        /// Created in Initialize; OnSelectMission exposes it read-only and is null until then.
        /// </summary>
        Subject<AbstractQuestData> onSelectMission;
        protected QuestList()
        {

        }
        public AreaData AreaData { get; private set; }

        public IObservable<AbstractQuestData> OnSelectMission { get; private set; }

        public override void Initialize()
        {
            base.Initialize();
            questRewardIconElementList.Initialize();
            selectButton.gameObject.SetActive(false);

            if (hotokeIconPref != null && hotokeIconHolder != null)
            {
                // SelectElement uses hotokeIcon on every selection, so both the prefab and the
                // holder must be assigned.
                hotokeIcon = Instantiate(hotokeIconPref, hotokeIconHolder.transform);
                hotokeIconHolder.gameObject.transform.parent.gameObject.SetActive(false);
            }
            
            onSelectMission = new Subject<AbstractQuestData>();
            OnSelectMission = onSelectMission.AsObservable();

            missionButton.SetPlaySE(SeId.ID_00003_SELECT);
            missionButton.OnClickAsObservable().Subscribe(_ => {
                // Sends the first entry of the selection list, so a node must be selected when the
                // button is pressed.
                onSelectMission.OnNext(selectElementList.First().Data);
            }).AddTo(this);

            selectButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            selectButton.OnClickAsObservable().Subscribe(_ => {
                OnclickSelectButton();
            }).AddTo(this);
        }

        public virtual void SetArea(AreaData areaData, int questID, int grade)
        {
            AreaData = areaData;

            RefleshSelectElement();
            UpdateElement(AreaData.GetGradeQuestList(grade).QuestList,true);
            if (SingletonObject<QuestSallyData>.Instance.isRetry || SingletonObject<QuestSallyData>.Instance.isQuestReturn)
            {
                // On retry or quest return, questID works as a 1-based position in the list sorted
                // by quest ID: questID 3 selects elementBuffer[2].
                SelectElement(elementBuffer[questID - 1]);
            }
            else if (areaData.GetMaster().open_day == 0)
            {
                // FindLastIndex gives -1 when no node is open or clear, and Mathf.Max turns that
                // into 0. With statuses clear, clear, open, close, index 2 is selected.
                int lastClearNodeIndex = Mathf.Max(elementBuffer.FindLastIndex(each => each.Data.GetClearStatus == AbstractQuestData.ClearStatus.open || each.Data.GetClearStatus == AbstractQuestData.ClearStatus.clear), 0);
                SelectElement(elementBuffer[lastClearNodeIndex]);
            }
            else
            {
                SelectElement(elementBuffer[0]);
            }
        }
        
        public override void UpdateElement(List<AbstractQuestData> list, bool refreshSelect = true)
        {
            // Sorting makes node order follow quest ID, which the index-based selection in SetArea
            // relies on.
            list = list.OrderBy(each => each.QuestID()).ToList();
            foreach (var questList in elementBuffer)
            {
                Destroy(questList.gameObject);
            }
            elementBuffer.Clear();

            if (selectElementList.Count == 0)
            {
                base.UpdateElement(list, refreshSelect);
                // With nothing selected yet, the last node is chosen, so the base call must have
                // built at least one node.
                SelectElement(elementBuffer.Last());
            }
            else
            {
                // The previous selection is read before the rebuild, so the node with the same
                // quest ID can be selected again afterwards.
                var lastSelectElement = selectElementList.First();
                base.UpdateElement(list, refreshSelect);
                SelectElement(elementBuffer.Find(each => { return each.Data.QuestID() == lastSelectElement.Data.QuestID(); }));
            }
        }

        protected override void SelectElement(QuestNode node)
        {
            base.SelectElement(node);

            var missionDataList = node.Data.GetQuestMissionData<QuestMissionData>();
            
            // Image slot k, counted from 1, shows mission number k. With missions 1 and 3 and
            // three slots, slots 1 and 3 show the clear or lock sprite and slot 2 is hidden.
            int number = 1;
            //まずは1から3までの設定画像を整理しておく
            foreach (var eachStatusImage in missionStatusImageList)
            {
                if (missionDataList.Any(each => each.master.number == number))
                {
                    var eachMissionData = missionDataList.Find(each => each.master.number == number);
                    eachStatusImage.gameObject.SetActive(true);
                    eachStatusImage.sprite = eachMissionData.isClear ? clearStatus : lockStatus;
                    eachStatusImage.SetNativeSize();
                }
                else
                {
                    eachStatusImage.gameObject.SetActive(false);

                }
                number++;
            }

            //協力者の設定
            if (node.Data.GuestHotokeID() > 0)
            {
                // The holder's parent is what gets shown or hidden, matching Initialize, which
                // starts it hidden.
                hotokeIconHolder.gameObject.transform.parent.gameObject.SetActive(true);
                hotokeIcon.Load(MasterDataManager.Data.Hotoke.Find(each => each.hotoke_id == node.Data.GuestHotokeID()), false);
            }
            else
            {
                hotokeIcon.Clear();
                hotokeIconHolder.gameObject.transform.parent.gameObject.SetActive(false);

            }

            //ドロップアイテムの描画設定
            questRewardIconElementList.UpdateElement(node.Data.GetItemList().Value.list, true);

            //出撃ボタンの描画設定
            selectButton.gameObject.SetActive(node.Data.GetClearStatus != AbstractQuestData.ClearStatus.close);
        }

        void OnclickSelectButton()
        {
            OnQuestSelect.OnNext(selectElementList.First().Data);
        }
    }
}
