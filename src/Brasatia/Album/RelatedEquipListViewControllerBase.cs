/*
 * Fills a reusable grid of equipment icons from a master list and the player's album entries, and
 * marks an icon as owned when an album entry has the same equip_id. Initialize hooks the sort
 * button so that any sort change re-runs UpdateIcon with the arguments saved by the last call, so
 * UpdateIcon must run once before a sort event arrives. Icons stay in the view's buffer and are
 * reused by position, and icons past the shown count are cleared rather than destroyed. Clicking
 * an owned icon calls SelectIcon, which subclasses override.
 */
using CalbeTia;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Partner;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Album
{
    public abstract class RelatedEquipListViewControllerBase<T> : MonoBehaviour where T : ListViewBase<AlbumEquipIcon>
    {
        /// <summary>
        /// Last master list passed to UpdateIcon, kept so that sort changes can redraw with it; it
        /// is also the denominator of the count text.
        /// </summary>
        protected List<EquipMaster> list;

        protected List<AlbumEquipData> albumList;

        /// <summary>
        /// When true, only album entries are listed instead of the whole master list.
        /// </summary>
        private bool emptyRemove;

        public T listView;

        public Subject<int> OnCloseList = new Subject<int>();

        public virtual void Initialize()
        {
            if (listView.sortButton != null)
            {
                listView.sortButton.Initialize();
                listView.sortButton.onSortHotokeList.Subscribe((SortProperty _) =>
                {
                    UpdateIcon(list, albumList, emptyRemove);
                }).AddTo(this);
                listView.sortButton.changeOrderByBtn.SetPlaySE(SeId.ID_00003_SELECT);
                listView.sortButton.sortBtn.SetPlaySE(SeId.ID_00001_CONFIRM);
            }
        }

        public virtual void UpdateIcon(List<EquipMaster> list, List<AlbumEquipData> albumList, bool emptyRemove)
        {
            this.list = list;
            this.albumList = albumList;
            this.emptyRemove = emptyRemove;
            List<EquipMaster> sortList;
            if (emptyRemove)
            {
                // Removing empties lists only the masters of album entries, so every icon shown is
                // owned.
                sortList = albumList.Select((AlbumEquipData each) => each.master).ToList();
            }
            else
            {
                sortList = list;
            }
            if (listView.sortButton != null)
            {
                sortList = SortButtonGroup.Sort(sortList, listView.sortButton.currentSortProperty, listView.sortButton.orderBy, "equip_id", listView.sortButton.currentSortProperty.filter);
            }
            int count = sortList.Count;
            for (int i = 0; i < count; i++)
            {
                // Looked up by equip_id, and null means no album entry, which gives a locked icon
                // with no click handler. equipData is declared inside the loop, so each listener
                // below captures its own entry.
                AlbumEquipData equipData = albumList.Find((AlbumEquipData a) => a.equip.equip_id == sortList[i].equip_id);
                bool flag = equipData != null;
                // Positions already in the buffer are reused, and their old listeners are dropped
                // first so a reused icon keeps no handler from its previous item.
                if (i + 1 <= listView.iconBuffer.Count)
                {
                    UnityEngine.UI.Button component = listView.iconBuffer[i].GetComponent<UnityEngine.UI.Button>();
                    if (component != null)
                    {
                        component.onClick.RemoveAllListeners();
                    }
                    if (flag)
                    {
                        listView.iconBuffer[i].GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate
                        {
                            SelectIcon(equipData);
                        });
                    }
                }
                else
                {
                    // The buffer is short here and i equals its old count, so the new icon lands
                    // at index i.
                    listView.iconBuffer.Add(Object.Instantiate(listView.iconPref, listView.iconHolder.transform));
                    if (flag)
                    {
                        listView.iconBuffer[i].GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate
                        {
                            SelectIcon(equipData);
                        });
                        listView.iconBuffer[i].GetComponent<UnityEngine.UI.Button>().SetPlaySE(SeId.ID_00001_CONFIRM);
                    }
                }
                listView.iconBuffer[i].Load(sortList[i], isAwaked: false, flag);
                if (flag)
                {
                    listView.iconBuffer[i].SetRarityFrame(sortList[i], SIZE.M);
                    listView.iconBuffer[i].rarityFlame.gameObject.SetActive(value: true);
                    listView.iconBuffer[i].SetRarityIcon(sortList[i], SIZE.M, isBlank: true);
                    listView.iconBuffer[i].rarityImage.gameObject.SetActive(value: true);
                }
            }
            if ((bool)listView.numText)
            {
                // Counts album entries whose equip_id is in list and ignores the others. For
                // example, 3 entries with 2 found in a list of 10 gives "2/10".
                int num = 0;
                {
                    foreach (AlbumEquipData albumEquipData in albumList)
                    {
                        EquipMaster equipMaster = list.Find((EquipMaster a) => a.equip_id == albumEquipData.equip.equip_id);
                        if (equipMaster != null)
                        {
                            num++;
                        }
                    }
                }
                listView.numText.text = num.ToString() + "/" + list.Count.ToString();
            }
            // Surplus icons stay buffered for reuse: with 12 buffered and 8 shown, indices 8 to 11
            // are cleared.
            if (listView.iconBuffer.Count <= sortList.Count)
            {
                return;
            }
            int iconCount = listView.iconBuffer.Count;
            int index = sortList.Count;
            while (index < iconCount)
            {
                listView.iconBuffer[index].Clear();
                index++;
            }
        }

        protected virtual void SelectIcon(AlbumEquipData data)
        {
        }

        protected void Close()
        {
            OnCloseList.OnNext(0);
        }
    }
}
