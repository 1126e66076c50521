/*
 * Builds the seat icon grid from the seat master list and the album entries, and marks a seat as
 * owned when an album entry has its seat_id. Each seat keeps its own icon in the buffer, and an
 * update hides every icon, then shows and reorders only those in the sorted list. Sort changes and
 * the empty toggle both re-run UpdateSeatIcon with the list and album arguments stored by the
 * previous call, so that call must come first. Clicking an owned icon calls SelectIcon, which
 * subclasses override.
 */
using CalbeTia;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol.Album;
using Brasatia.Protocol.Album.Get;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Album
{
    public abstract class SeatListViewControllerBase<T> : MonoBehaviour where T : ListViewBase<AlbumSeatIcon>
    {
        protected List<SeatMaster> list;

        protected List<AlbumSeatData> albumList;

        public T listView;

        public Subject<int> OnCloseList = new Subject<int>();

        private bool emptyRemove;

        public virtual void Initialize()
        {
            if (listView.sortButton != null)
            {
                listView.sortButton.Initialize();
                listView.sortButton.onSortHotokeList.Subscribe((SortProperty _) =>
                {
                    UpdateSeatIcon(list, albumList, emptyRemove);
                }).AddTo(this);
                listView.sortButton.changeOrderByBtn.SetPlaySE(SeId.ID_00003_SELECT);
                listView.sortButton.sortBtn.SetPlaySE(SeId.ID_00001_CONFIRM);
            }
            if (listView.emptyToggle != null)
            {
                // The toggle's value becomes the new emptyRemove, so switching it on shows only
                // owned seats.
                listView.emptyToggle.onValueChanged.AddListener(delegate (bool a)
                {
                    UpdateSeatIcon(list, albumList, a);
                });
                listView.emptyToggle.SetPlaySE(SeId.ID_00003_SELECT);
            }
        }

        public virtual void UpdateSeatIcon(List<SeatMaster> list, List<AlbumSeatData> albumList, bool emptyRemove)
        {
            this.list = list;
            this.albumList = albumList;
            this.emptyRemove = emptyRemove;
            // Hiding every icon first keeps seats dropped by the filter or toggle hidden: with 10
            // icons buffered and 6 sorted, 4 stay hidden.
            foreach (AlbumSeatIcon item in listView.iconBuffer)
            {
                item.gameObject.SetActive(value: false);
            }
            List<SeatMaster> sortList;
            if (emptyRemove)
            {
                sortList = albumList.Select((AlbumSeatData each) => each.master).ToList();
            }
            else
            {
                sortList = list;
            }
            if (listView.sortButton != null)
            {
                sortList = SortButtonGroup.Sort(sortList, listView.sortButton.currentSortProperty, listView.sortButton.orderBy, "seat_id", listView.sortButton.currentSortProperty.filter);
            }
            int count = sortList.Count;
            for (int i = 0; i < count; i++)
            {
                bool isOwned = albumList.Find((AlbumSeatData a) => a.seat.seat_id == sortList[i].seat_id) != null;
                // Icons are matched by seat_id, not by position, so each seat's icon is built once
                // and reused on later updates.
                AlbumSeatIcon icon = listView.iconBuffer.FirstOrDefault((AlbumSeatIcon each) => each.SeatData.seat_id == sortList[i].seat_id);
                if (icon == null)
                {
                    icon = Object.Instantiate(listView.iconPref, listView.iconHolder.transform);
                    listView.iconBuffer.Add(icon);
                    // Load and the click handler run only when a seat's icon is first made, so a
                    // reused icon keeps the owned state it was built with.
                    if (isOwned)
                    {
                        UnityEngine.UI.Button.ButtonClickedEvent onClick = icon.GetComponent<UnityEngine.UI.Button>().onClick;

                        onClick.AddListener(delegate
                        {
                            // icon is declared inside the loop, so each handler refers to its own
                            // icon.
                            SelectIcon(icon.SeatData);
                        });
                        icon.GetComponent<UnityEngine.UI.Button>().SetPlaySE(SeId.ID_00001_CONFIRM);
                    }
                    icon.Load(sortList[i], isOwned);
                }
                icon.gameObject.SetActive(value: true);
                // Sibling index i places the icon in sorted order within the holder.
                icon.transform.SetSiblingIndex(i);
            }
            if ((bool)listView.numText)
            {
                // Counts album entries directly, so 4 entries against 20 master rows gives "4/20".
                listView.numText.text = albumList.Count.ToString() + "/" + list.Count.ToString();
            }
        }

        public virtual void UpdateList()
        {
            UpdateSeatIcon(list, albumList, emptyRemove);
        }

        protected virtual void SelectIcon(SeatMaster seatData)
        {
        }

        protected void Close()
        {
            OnCloseList.OnNext(0);
        }
    }
}
