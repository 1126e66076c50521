/*
 * Shared logic for equipment album lists. It keeps the last master list, album list and
 * emptyRemove flag so that the sort button and empty toggle can redraw with them. UpdateEquipIcon
 * picks the entries to show, sorts them, reuses or creates an icon per equip_id, orders the icons
 * to match, and adds rarity art to those found in albumList. Selection and closing are left to
 * subclasses through SelectIcon and the OnCloseList subject.
 */
using CalbeTia;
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
    public abstract class EquipListViewControllerBase<T> : MonoBehaviour where T : ListViewBase<AlbumEquipIcon>
    {
        /// <summary>
        /// Close pushes 0 through this subject to notify its subscribers.
        /// </summary>
        public Subject<int> OnCloseList = new Subject<int>();
        protected List<EquipMaster> list;
        protected List<AlbumEquipData> albumList;
        public T listView;
        private bool emptyRemove;


        /// <summary>
        /// 仏具一覧
        /// </summary>
        public virtual void Initialize()
        {
            if (listView.sortButton != null)
            {
                listView.sortButton.Initialize();
                // A sort change redraws using the stored lists and flag.
                listView.sortButton.onSortHotokeList.Subscribe(_ =>
                {
                    UpdateEquipIcon(list, albumList, emptyRemove);
                }).AddTo(this);

                listView.sortButton.changeOrderByBtn.SetPlaySE(SeId.ID_00003_SELECT);
                listView.sortButton.sortBtn.SetPlaySE(SeId.ID_00001_CONFIRM);
            }
            if (listView.emptyToggle != null)
            {
                // The toggle passes its new state as emptyRemove, which UpdateEquipIcon stores for
                // later redraws.
                listView.emptyToggle.onValueChanged.AddListener((bool a) =>
                {
                    UpdateEquipIcon(list, albumList, a);
                });
                listView.emptyToggle.SetPlaySE(SeId.ID_00003_SELECT);
            }
        }

        public virtual void UpdateEquipIcon(List<EquipMaster> list, List<AlbumEquipData> albumList, bool emptyRemove)
        {
            this.list = list;
            this.albumList = albumList;
            this.emptyRemove = emptyRemove;

            // All buffered icons are hidden first; only the icons for entries in the sorted list
            // are shown again below.
            foreach (AlbumEquipIcon icon in listView.iconBuffer)
            {
                icon.gameObject.SetActive(false);
            }

            List<EquipMaster> sortList;

            if (emptyRemove)
            {
                // With emptyRemove set, only equipment present in albumList is listed; otherwise
                // every master entry is listed.
                sortList = albumList.Select(each => each.master).ToList();
            }
            else
            {
                sortList = list;
            }

            if (listView.sortButton != null)
            {
                sortList = SortButtonGroup.Sort(sortList, listView.sortButton.currentSortProperty, listView.sortButton.orderBy, "equip_id", listView.sortButton.currentSortProperty.filter);
            }

            int j = sortList.Count;

            for (int i = 0; i < j; ++i)
            {


                AlbumEquipData equipData = albumList.Find(a => a.equip.equip_id == sortList[i].equip_id);
                bool hasEquipData = equipData != null ? true : false;

                // Icons are looked up by equip_id, so a redraw reuses an existing icon instead of
                // creating another.
                AlbumEquipIcon icon = listView.iconBuffer.FirstOrDefault(each => each.equipData.equip_id == sortList[i].equip_id);
                if (icon == null)
                {
                    icon = Instantiate(listView.iconPref, listView.iconHolder.transform);
                    listView.iconBuffer.Add(icon);

                    // The click handler and select sound are attached only when the icon is
                    // created and albumList has the item.
                    if (hasEquipData)
                    {
                        icon.GetComponent<Button>().onClick.AddListener(() =>
                        {
                            SelectIcon(equipData);
                        });
                        icon.GetComponent<Button>().SetPlaySE(SeId.ID_00001_CONFIRM);
                    }
                    icon.Load(sortList[i], false, hasEquipData);
                }

                // Setting the sibling index to i makes the on-screen order follow sortList.
                icon.transform.SetSiblingIndex(i);
                icon.gameObject.SetActive(true);

                if (hasEquipData)
                {
                    icon.SetRarityFrame(sortList[i], Partner.SIZE.M);
                    icon.rarityFlame.gameObject.SetActive(true);
                    icon.SetRarityIcon(sortList[i], Partner.SIZE.M, true);
                    icon.rarityImage.gameObject.SetActive(true);
                }

            }

            if (listView.numText)
            {
                // Shows the albumList count over the master list count, so 3 of 10 gives "3/10",
                // whatever emptyRemove is.
                listView.numText.text = albumList.Count.ToString() + "/" + list.Count.ToString();
            }


        }

        public virtual void UpdateList()
        {
            UpdateEquipIcon(list, albumList, emptyRemove);
        }

        protected virtual void SelectIcon(AlbumEquipData equipData)
        {

        }
        protected void Close()
        {
            OnCloseList.OnNext(0);
        }
    }

}
