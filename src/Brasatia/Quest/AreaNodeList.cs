/*
 * Lists the quest areas whose master open_day is 0, selects a starting area, scrolls to it and
 * shows its map, then reports the chosen area ID through OnAreaSelect when the select button is
 * pressed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using CalbeTia.Object;
using Brasatia.Common;
using Brasatia.Quest;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Quest
{
    public class AreaNodeList : ElementList<AreaNode, AreaData>
    {
        public QuestModel model;
        public Button selectButton;
        public ScrollRect scrollRect;
        public List<GameObject> mapArea;

        private Subject<int> onAreaSelect;

        public System.IObservable<int> OnAreaSelect { get; private set; }

        public override void Initialize()
        {
            base.Initialize();

            var list = new List<AreaData>(model.AreaDataList.Where(each => each.GetMaster().open_day == 0));

            UpdateElement(list);

            onAreaSelect = new Subject<int>();
            OnAreaSelect = onAreaSelect.AsObservable();

            selectButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            selectButton.OnClickAsObservable()
                .Subscribe(_ => { onAreaSelect.OnNext(selectElementList.First().Data.AreaID); })
                .AddTo(this);
        }

        public override void UpdateElement(List<AreaData> list, bool refreshSelect = true)
        {
            base.UpdateElement(list, refreshSelect);

            // After a main-quest retry or return, the element at area_id - 1 is selected, which
            // expects areas listed in ID order from 1, e.g. area 3 at index 2.
            if (SingletonObject<QuestSallyData>.Instance.questType ==
                QuestType.Main
                && (SingletonObject<QuestSallyData>.Instance.isRetry ||
                    SingletonObject<QuestSallyData>.Instance.isQuestReturn))
            {
                SelectElement(elementBuffer[SingletonObject<QuestSallyData>.Instance.questData.GetMaster().area_id - 1]);
            }
            else
            {
                //存在するうちで最大の値を引いてくる
                SelectElement(elementBuffer[elementBuffer.FindLastIndex(
                    each => (each.Data.GetAreaStatus() == AreaData.AreaProgressStatus.StatusClear)
                            || (each.Data.GetAreaStatus() == AreaData.AreaProgressStatus.StatusOpen))]);
            }
            SetLastestAreaID(selectElementList.First().Data.AreaID);
        }

        protected override void SelectElement(AreaNode element)
        {
            base.SelectElement(element);
            for (var i = 0; i < mapArea.Count; i++)
            {
                // Each map object is shown only for its own area: mapArea[0] for area 1,
                // mapArea[1] for area 2, and so on.
                mapArea[i].SetActive(element.Data.AreaID == (i + 1));
            }
        }

        private void SetLastestAreaID(int lastestAreaID)
        {
            var max = elementBuffer.Count - 1;
            var tergetElement = elementBuffer.Find(each => each.Data.AreaID == lastestAreaID);
            // Index 0 maps to 1, the top of the scroll view, and the last index maps to 0, the
            // bottom; e.g. 5 elements with the target at index 1 gives (4 - 1) / 4 = 0.75.
            scrollRect.verticalNormalizedPosition =
                (float) (max - elementBuffer.IndexOf(tergetElement)) / (float) max;
        }
    }
}
