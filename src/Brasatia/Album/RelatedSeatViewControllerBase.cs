/*
 * Keeps a pooled row of seat icons in step with a seat list. UpdateIcon stores the list, sorts it
 * when the view has a sort button, grows the icon buffer only as needed, reloads each used icon,
 * updates the count label and clears surplus icons. A sort change reruns UpdateIcon on the stored
 * list. Icons are reused rather than destroyed, so the buffer keeps its largest size.
 */
using Brasatia.Common;
using Brasatia.Common.Master;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Album
{
    /// <summary>
    /// アルバムのリストを表示するビューのコントローラです．
    /// </summary>
    public class RelatedSeatViewControllerBase<T> : MonoBehaviour
        where T : ListViewBase<AlbumSeatIcon>
    {
        /// <summary>
        /// Last list passed to UpdateIcon, reused when the sort order changes; it stays null until
        /// UpdateIcon first runs.
        /// </summary>
        protected List<SeatMaster> list;
		/// <summary>
		/// Emits 0 when Close is called.
		/// </summary>
		public Subject<int> OnCloseList = new Subject<int>();
        public T listView = default(T);

        public virtual void Initialize()
        {
            if (listView.sortButton != null)
            {
                listView.sortButton.Initialize();
                listView.sortButton.onSortHotokeList
                    .Subscribe(_ =>
                    {
                        UpdateIcon(list);
                    })
                    .AddTo(this);
            }
        }

        public virtual void UpdateIcon(List<SeatMaster> list)
        {
            this.list = list;
            var sortedList = list;

            if (listView.sortButton != null)
            {
                // Passes the current sort property, order, filter and the seat_id field name to
                // the shared sorter.
                sortedList = SortButtonGroup.Sort(sortedList, listView.sortButton.currentSortProperty, listView.sortButton.orderBy, "seat_id", listView.sortButton.currentSortProperty.filter);
            }

            int length = sortedList.Count;
            for (int i = 0; i < length; i++)
            {
                // A new icon is created only when index i is past the buffer: with 3 pooled icons
                // and 5 seats, icons 3 and 4 are created and 0 to 2 are reused.
                if (i + 1 > listView.iconBuffer.Count)
                {
                    listView.iconBuffer.Add(Instantiate(listView.iconPref, listView.iconHolder.transform));
                    // The handler captures the icon, not the seat, so a reused icon reports
                    // whichever seat it currently shows.
                    var icon = listView.iconBuffer[i];
                    listView.iconBuffer[i].GetComponent<Button>()
                        .onClick.AddListener(() => SelectIcon(icon.SeatData));
                }
                listView.iconBuffer[i].Load(sortedList[i], true);
            }

			if(listView.numText)
			{
				listView.numText.text = length.ToString();
			}
			
            // 今iconBufferにあってリストにないもの
            if (listView.iconBuffer.Count > sortedList.Count)
            {
                int storyCount = listView.iconBuffer.Count;
                int listCount = sortedList.Count;
                for (int i = listCount; i < storyCount; i++)
                {
                    listView.iconBuffer[i].Clear();
                }
            }
        }

        protected virtual void SelectIcon(SeatMaster data)
        {
        }

        // 閉じる処理
        protected void Close()
        {
            OnCloseList.OnNext(0);
        }
    }
}
