/*
 * Shows an area's quests for one grade as a selectable list. For the selected quest it shows
 * mission status icons, the guest hotoke icon, reward icons and whether the quest can be started.
 * Initialize must run first, because it creates the mission subject, the guest icon and the button
 * handlers that SelectElement and the buttons use. SetArea stores the event and fills the list,
 * and after a retry or quest return it reselects a quest by ID. The mission button pushes the
 * first selected quest to OnSelectMission, and the select button pushes it to OnQuestSelect.
 */
using UnityEngine;
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.Object;
using UnityEngine.UI;
using System;
using UniRx;
using System.Collections.Generic;
using System.Linq;
using Brasatia.Common;
using Brasatia.Quest.Event;

namespace Brasatia.Quest
{
    /// <summary>
    /// Quest Listをラップして、グレード対応したもの
    /// </summary>
    public abstract class EventQuestList : ElementList<QuestNode, AbstractQuestData>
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

        private HotokeIcon hotokeIcon;
        /// <summary>
        /// Private source behind OnSelectMission; subscribers only get the read-only observable
        /// made from it in Initialize.
        /// </summary>
        private Subject<AbstractQuestData> onSelectMission;

        public Subject<AbstractQuestData> OnQuestSelect = new Subject<AbstractQuestData>();
        public EventData EventData { get; private set; }
        public AreaData AreaData { get; private set; }
        public IObservable<AbstractQuestData> OnSelectMission { get; private set; }

        public override void Initialize()
        {
            base.Initialize();
            questRewardIconElementList.Initialize();
            // Hidden until SelectElement finds a selected quest whose status is not close.
            selectButton.gameObject.SetActive(false);

            // The guest icon is created once here and reused for every selection; its holder's
            // parent stays hidden until a quest with a guest hotoke is chosen.
            if (hotokeIconPref != null && hotokeIconHolder != null)
            {
                hotokeIcon = Instantiate(hotokeIconPref, hotokeIconHolder.transform);
                hotokeIconHolder.gameObject.transform.parent.gameObject.SetActive(false);
            }

            onSelectMission = new Subject<AbstractQuestData>();
            OnSelectMission = onSelectMission.AsObservable();

            missionButton.SetPlaySE(SeId.ID_00003_SELECT);
            // First throws on an empty sequence, so the mission button expects a quest to be
            // selected before it is pressed.
            missionButton.OnClickAsObservable().Subscribe(_ => onSelectMission.OnNext(selectElementList.First().Data)).AddTo(this);

            selectButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            selectButton.OnClickAsObservable().Subscribe(_ => OnclickSelectButton()).AddTo(this);
        }

        public virtual void SetArea(EventData eventData, int questID, int grade)
        {
            this.EventData = eventData;
            RefleshSelectElement();
            UpdateElement(AreaData.GetGradeQuestList(grade).QuestList);

            //リトライもしくはクエストリターンののちならば
            if (SingletonObject<QuestSallyData>.Instance.isRetry
                 || SingletonObject<QuestSallyData>.Instance.isQuestReturn)
            {
                // questID is used as a one-based position in elementBuffer: questID 3 selects
                // elementBuffer[2].
                SelectElement(elementBuffer[questID - 1]);
            }
        }

        public override void UpdateElement(List<AbstractQuestData> list, bool refreshSelect = true)
        {

        }

        protected override void SelectElement(QuestNode node)
        {
            base.SelectElement(node);
            var missionData = node.Data.GetQuestMissionData<QuestMissionData>();
            int number = 1;
            // Image n stands for mission number n, counting from 1: with three images and missions
            // numbered 1 and 3, the first and third get the clear or lock sprite and the second is
            // hidden.
            foreach (Image sourceImage in missionStatusImageList)
            {
                if (missionData.Any(each => each.master.number == number))
                {
                    var matchMission = missionData.Find(each => each.master.number == number);
                    sourceImage.gameObject.SetActive(true);
                    sourceImage.sprite = matchMission.isClear ? clearStatus : lockStatus; ;
                    sourceImage.SetNativeSize();
                }
                else
                {
                    sourceImage.gameObject.SetActive(false);
                }
                number++;
            }
            // A guest ID of 0 or less means no guest, so the icon is cleared and its panel hidden.
            if (node.Data.GuestHotokeID() > 0)
            {
                hotokeIconHolder.gameObject.transform.parent.gameObject.SetActive(true);
                hotokeIcon.Load(MasterDataManager.Data.Hotoke.Find(each => each.hotoke_id == node.Data.GuestHotokeID()), false);
            }
            else
            {
                hotokeIcon.Clear();
                hotokeIconHolder.gameObject.transform.parent.gameObject.SetActive(false);
            }
            questRewardIconElementList.UpdateElement(node.Data.GetItemList().Value.list);
            // Only the close status hides the button; any other status lets the quest be chosen.
            selectButton.gameObject.SetActive(!(node.Data.GetClearStatus == AbstractQuestData.ClearStatus.close));
        }

        private void OnclickSelectButton()
        {
            OnQuestSelect.OnNext(selectElementList.First().Data);
        }
    }
}
