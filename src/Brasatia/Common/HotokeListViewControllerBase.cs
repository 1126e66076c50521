/*
 * Base controller for a scrollable list of HotokeData icons. It keeps the last list it was given,
 * sorts it through the view's optional sort button, and then reuses, creates or destroys the icon
 * objects in the view's buffer so that one icon matches each entry, in sorted order. Initialize
 * makes a sort event redraw from the stored list, so that list is whatever the last update call
 * passed, and null before any call. The tutorial variant always sorts by CreatedAt ascending and
 * reuses icons by position, clearing surplus icons instead of destroying them. Clicking an icon
 * highlights it through SelectIcon, and Close publishes 0 on OnCloseList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brasatia.Common.Master;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using CalbeTia;

namespace Brasatia.Common
{
    /// <summary>
    /// T fixes the concrete view type, which supplies the sort button, icon prefab, holder, icon
    /// buffer and count text used below.
    /// </summary>
    public abstract class HotokeListViewControllerBase<T> : MonoBehaviour where T : HotokeListViewBase
    {
        /// <summary>
        /// 妖精リスト
        /// </summary>
        protected List<HotokeData> hotokeList;
        /// <summary>
        /// Every method here dereferences this view, so it must be assigned before Initialize or
        /// any update call.
        /// </summary>
        public T hotokeListView;
        /// <summary>
        /// Only Close pushes a value here, and that value is always 0.
        /// </summary>
        public Subject<int> OnCloseList = new Subject<int>();

        public virtual void Initialize()
        {
            // The sort button is optional; without it, updates keep the order the caller passed
            // in.
            if (hotokeListView.sortButton != null)
            {
                hotokeListView.sortButton.Initialize();
                // The redraw uses the stored unsorted list, so a sort event re-sorts the caller's
                // original order. AddTo(this) disposes the subscription with this component.
                hotokeListView.sortButton.onSortHotokeList.Subscribe(_ =>
                {
                    UpdateHotokeIcon(hotokeList);
                }).AddTo(this);

                hotokeListView.sortButton.changeOrderByBtn.SetPlaySE(SeId.ID_00003_SELECT);
                hotokeListView.sortButton.sortBtn.SetPlaySE(SeId.ID_00001_CONFIRM);
            }
        }

        public virtual void UpdateHotokeIcon(List<HotokeData> hotokeList)
        {
            this.hotokeList = hotokeList;

            List<HotokeData> sortHotokeList = hotokeList;

            // ソートを実行
            if (hotokeListView.sortButton != null)
            {
                // The count shown later is the size of the returned list, which is produced after
                // the sort button's filter is applied.
                sortHotokeList = SortButtonGroup.Sort(sortHotokeList, hotokeListView.sortButton.currentSortProperty, hotokeListView.sortButton.orderBy,
                    "HotokeID", hotokeListView.sortButton.currentSortProperty.filter);
            }

            // 表示されているアイコンで、表示しないアイコンを求める
            var targetList = sortHotokeList.Select(each => each.HotokeID).ToList();
            var iconList = hotokeListView.hotokeIconBuffer.Select(each => each.hotokeData.HotokeID).ToList();
            // Icons whose ID is not wanted are removed. For example, buffer IDs {1,2,3} and target
            // IDs {2,4} give removeList {1,3}; the icon for 2 is reused, and one for 4 is created
            // below.
            var removeList = iconList.Except(targetList).ToList();

            // 表示しないアイコンは削除
            foreach(var id in removeList)
            {
                var obj = hotokeListView.hotokeIconBuffer.FirstOrDefault(each => each.hotokeData.HotokeID == id);
                hotokeListView.hotokeIconBuffer.RemoveAll(each => each.hotokeData.HotokeID == id);
                UnityEngine.Object.Destroy(obj.gameObject);
            }

            // リストの妖精を初期化
            var count = sortHotokeList.Count;
            for (int i = 0; i < count; i++)
            {
                // The lookup is by ID, so an entry keeps the same GameObject across re-sorts.
                HotokeIcon buffer = hotokeListView.hotokeIconBuffer.FirstOrDefault(each => each.hotokeData.HotokeID == sortHotokeList[i].HotokeID);

                if (buffer == null)
                {
                    //生成
                    buffer = Instantiate(hotokeListView.hotokeIconPref, hotokeListView.hotokeIconHolder.transform);
                    hotokeListView.hotokeIconBuffer.Add(buffer);
                    // buffer is declared inside the loop, so each listener captures its own icon
                    // and reads that icon's hotokeData at click time.
                    buffer.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        SelectIcon(buffer.hotokeData);
                    });

                }
                buffer.Load(sortHotokeList[i], true, true);
                // Moves the icon to child position i under the holder, so that the hierarchy order
                // follows the sorted order.
                buffer.transform.SetSiblingIndex(i);

                //妖精の特攻
                var eventId = EventMaster.GetCurrentEventId;
                // Both branches set the flag, so a reused icon never keeps the highlight it showed
                // for an earlier event.
                if (EventLimitedEffect.GetSpecialEffectTarget(eventId, sortHotokeList[i].HotokeID, EventLimitedEffectMaster.SourceType.HOTOKE))
                {
                    buffer.ShowSpecialEffect(true);
                }
                else
                {
                    buffer.ShowSpecialEffect(false);
                }

            }

            // Unity's object truth test skips a text field that is unassigned or destroyed.
            if (hotokeListView.hotokeNumText)
            {
                hotokeListView.hotokeNumText.text = count.ToString();
            }
        }

        public virtual void UpdateTutorialHotokeIcon(List<HotokeData> hotokeList)
        {
            this.hotokeList = hotokeList;

            List<HotokeData> sortHotokeList = hotokeList;

            if (hotokeListView.sortButton != null)
            {
                // The user's chosen property and order are ignored, but the button's current
                // filter is still applied.
                var sortProperty = new SortProperty();
                sortProperty.propertyName = "CreatedAt";
                sortProperty.propertyType = SortProperty.PropertyType.time_long;

                // ソートを実行
                sortHotokeList = SortButtonGroup.Sort(sortHotokeList, sortProperty, SortProperty.OrderBy.ascending,
                    "HotokeID", hotokeListView.sortButton.currentSortProperty.filter);
            }

            // リストの妖精を初期化
            var count = sortHotokeList.Count;
            for (int i = 0; i < count; i++)
            {
                // Icons are matched by index rather than by ID; a new one is created only when the
                // buffer has no icon at index i.
                if (i + 1 > hotokeListView.hotokeIconBuffer.Count)
                {
                    //生成
                    hotokeListView.hotokeIconBuffer.Add(Instantiate(hotokeListView.hotokeIconPref, hotokeListView.hotokeIconHolder.transform));

                    // The local copy captures the icon at index i for this listener.
                    var icon = hotokeListView.hotokeIconBuffer[i];
                    hotokeListView.hotokeIconBuffer[i].GetComponent<Button>().onClick.AddListener(() =>
                    {
                        SelectIcon(icon.hotokeData);
                    });
                }
                hotokeListView.hotokeIconBuffer[i].Load(sortHotokeList[i], true, true);
            }

            if (hotokeListView.hotokeNumText)
            {
                hotokeListView.hotokeNumText.text = count.ToString();
            }

            //使用状態にあるアイコンが多い場合、未使用に設定する
            if (hotokeListView.hotokeIconBuffer.Count > sortHotokeList.Count)
            {
                var upper = hotokeListView.hotokeIconBuffer.Count;
                for (int i = sortHotokeList.Count; i < upper; i++)
                {
                    hotokeListView.hotokeIconBuffer[i].Clear();
                }
            }
        }

        protected virtual void SelectIcon(HotokeData hotokeData)
        {
            // Only the icon whose hotokeData compares == to the argument gets its frame shown;
            // every other frame is hidden.
            hotokeListView.hotokeIconBuffer.ForEach(each => each.selectFrameImage.gameObject.SetActive(each.hotokeData == hotokeData));

            SoundConfigure.Play(SeId.ID_00003_SELECT, null);
        }

        protected void Close()
        {
            OnCloseList.OnNext(0);
        }
    }
}
