/*
 * Base for album list screens that show one icon per character. Initialize hooks the optional sort
 * button and "hide missing" toggle so that each one re-runs UpdateHotokeIcon with the cached
 * lists. UpdateHotokeIcon builds or reuses icons from iconBuffer and orders them by the sorted
 * list. Subclasses react to taps on owned entries through SelectIcon and can emit OnCloseList.
 */
using Brasatia.Common;
using Brasatia.Common.Master;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Album
{
    public abstract class HotokeListViewControllerBase<T> : MonoBehaviour where T : ListViewBase<HotokeAlbumIcon>
    {
        /// <summary>
        /// Emits 0 when Close is called.
        /// </summary>
        public Subject<int> OnCloseList = new Subject<int>();
        protected List<HotokeMaster> hotokeList;
        protected List<AlbumHotokeData> hotokeAlbumList;
        public T hotokeListView;
        /// <summary>
        /// Holds the last toggle state passed in, so a sort change keeps the current filter.
        /// </summary>
        bool emptyRemove = false;
        public virtual void Initialize()
        {
            if (hotokeListView.sortButton != null)
            {
                hotokeListView.sortButton.Initialize();
                hotokeListView.sortButton.onSortHotokeList
                .Subscribe(_ =>
                {
                    UpdateHotokeIcon(hotokeList, hotokeAlbumList, emptyRemove);
                })
                .AddTo(this);
                // BGM、SE などを設定
                hotokeListView.sortButton.changeOrderByBtn.SetPlaySE(CalbeTia.SeId.ID_00003_SELECT);
                hotokeListView.sortButton.sortBtn.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            }
            if (hotokeListView.emptyToggle != null)
            {
                hotokeListView.emptyToggle.onValueChanged.AddListener((bool a) =>
                {
                    // The toggle's new value becomes the emptyRemove flag.
                    UpdateHotokeIcon(hotokeList, hotokeAlbumList, a);
                });

                // BGM、SE などを設定
                hotokeListView.emptyToggle.SetPlaySE(CalbeTia.SeId.ID_00003_SELECT);
            }
        }

        /// <summary>
        /// Caches its arguments so later sort or toggle events redraw from the same data. When
        /// emptyRemove is set, only owned characters (the masters inside hotokeAlbumList) are
        /// listed. All buffered icons are hidden first, so icons left out of the list stay hidden.
        /// </summary>
        public virtual void UpdateHotokeIcon(List<HotokeMaster> hotokeList, List<AlbumHotokeData> hotokeAlbumList, bool emptyRemove)
        {
            this.hotokeList = hotokeList;
            this.hotokeAlbumList = hotokeAlbumList;
            this.emptyRemove = emptyRemove;
            List<HotokeMaster> sortHotokeList;
            if (emptyRemove)
            {
                sortHotokeList = hotokeAlbumList.Select(each => each.master).ToList();

                foreach (var ico in hotokeListView.iconBuffer)
                {
                    ico.gameObject.SetActive(false);
                }
            }
            else
            {
                sortHotokeList = hotokeList;
            }

            if (hotokeListView.sortButton != null)
            {
                // Sorts by the current property and order, with hotoke_id passed as the extra key,
                // and applies the sort button's filter.
                sortHotokeList = SortButtonGroup.Sort(sortHotokeList, hotokeListView.sortButton.currentSortProperty, hotokeListView.sortButton.orderBy, "hotoke_id", hotokeListView.sortButton.currentSortProperty.filter);
            }

            var iconMax = sortHotokeList.Count;
            for (int i = 0; i < iconMax; i++)
            {
                // A character counts as owned when it has an album entry with the same hotoke_id.
                AlbumHotokeData data = hotokeAlbumList.Find(a => a.hotoke.hotoke_id == sortHotokeList[i].hotoke_id);
                bool exist = data != null;


                // Icons are keyed by hotoke_id. Each character is created once and later only
                // re-shown and moved.
                if (!hotokeListView.iconBuffer.Any(each => each.hotokeData.hotoke_id == sortHotokeList[i].hotoke_id))
                {
                    var hotokeIcon = GameObject.Instantiate<HotokeAlbumIcon>(
                    hotokeListView.iconPref, hotokeListView.iconHolder.transform);
                    hotokeListView.iconBuffer.Add(hotokeIcon);
                    // Only owned characters get a click handler. It keeps the album entry found
                    // when the icon was created.
                    if (exist)
                    {
                        hotokeIcon.GetComponent<Button>().onClick.AddListener(() =>
                        {
                            SelectIcon(data);
                        });
                        hotokeIcon.GetComponent<Button>().SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
                    }
                    hotokeIcon.Load(sortHotokeList[i], exist);
                    // Sibling index i puts the icon in the holder at its sorted position.
                    hotokeIcon.transform.SetSiblingIndex(i);
                }
                else
                {
                    var icon = hotokeListView.iconBuffer.Find(each => each.hotokeData.hotoke_id == sortHotokeList[i].hotoke_id);
                    icon.gameObject.SetActive(true);
                    icon.transform.SetSiblingIndex(i);
                }
            }

            if (hotokeListView.numText)
            {
                // Shows owned count over total count, e.g. "12/80".
                hotokeListView.numText.text = hotokeAlbumList.Count.ToString() + "/" + hotokeList.Count.ToString();
            }
        }

        /// <summary>
        /// Redraws using the cached lists and filter. UpdateHotokeIcon must have run at least once
        /// first.
        /// </summary>
        public virtual void UpdateList()
        {
            UpdateHotokeIcon(hotokeList, hotokeAlbumList, emptyRemove);
        }

        /// <summary>
        /// Called with the album entry of an owned icon that was tapped. It does nothing unless a
        /// subclass overrides it.
        /// </summary>
        protected virtual void SelectIcon(AlbumHotokeData data)
        {

        }
        protected void Close()
        {
            OnCloseList.OnNext(0);
        }
    }
}
