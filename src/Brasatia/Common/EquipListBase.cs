/*
 * Keeps a buffer of EquipImage icons in step with a list of EquipData. Initialize hooks the
 * optional sort button so that each re-sort redraws the last list given. UpdateEquipIcon stores
 * that list and sorts it. It then destroys icons whose data has left the list, creates icons for
 * new entries and moves each icon to its sorted position. Icon clicks go to the overridable
 * SelectIcon, and Close tells listeners through OnCloseList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Common
{
    public abstract class EquipListBase<T> : MonoBehaviour where T : EquipListMaterialBase
    {
        /// <summary>
        /// 共通部分
        /// 武具リストApp
        /// </summary>
        public T equipListView;
        /// <summary>
        /// Emits 0 each time Close runs.
        /// </summary>
        public Subject<int> OnCloseList = new Subject<int>();

        /// <summary>
        /// The last list passed to UpdateEquipIcon, stored before sorting; the sort subscription
        /// redraws from it.
        /// </summary>
        List<EquipData> equipList;

        public virtual void Initialize()
        {
            //ソート
            if(equipListView.sortButton != null)
            {
                equipListView.sortButton.Initialize();
                equipListView.sortButton.onSortHotokeList
                    .Subscribe(_ =>
                    {
                        // If no list has been given yet, the null check in UpdateEquipIcon makes
                        // this do nothing.
                        UpdateEquipIcon(equipList);
                    })
                    .AddTo(this);
            }
        }
        
        #region 武器リスト更新
        /// <summary>
        /// 武器リスト更新
        /// </summary>
        /// <param name="equipList">生成するリスト</param>
        public virtual void UpdateEquipIcon(List<EquipData> equipList)
        {
            // A null list leaves both the icons and the stored list unchanged.
            if (equipList == null)
            {
                return;
            }


            this.equipList = equipList;
            //ソート
            var sortEquipList = equipList;
            if (equipListView.sortButton != null)
            {
                // With no sort button, icons keep the order of the input list.
                sortEquipList = SortButtonGroup.Sort(sortEquipList, equipListView.sortButton.currentSortProperty, equipListView.sortButton.orderBy, "EquipID", equipListView.sortButton.currentSortProperty.filter);
            }
            
            //すでに存在しない武具
            var removeList = equipListView.equipIconBuffer
                .Select(each => each.EquipData)
                .Except(sortEquipList)
                .Select(each => each.SerialID)
                .ToList();

            // Icons are matched by SerialID, and each icon leaves the buffer before its GameObject
            // is destroyed.
            foreach (var id in removeList)
            {
                //削除対象
                var target = equipListView.equipIconBuffer
                    .FirstOrDefault(each => each.EquipData.SerialID == id);

                equipListView.equipIconBuffer.RemoveAll(each => each.EquipData.SerialID == id);

                Destroy(target.gameObject);
            }

            //新規武具
            for (int i = 0; i < sortEquipList.Count; i++)
            {   
                // An existing icon is reused as it is, because Load runs only for newly created
                // icons.
                var buffer = equipListView.equipIconBuffer.FirstOrDefault(each => each.EquipData.SerialID == sortEquipList[i].SerialID);
                if (buffer == null)
                {
                    buffer = Instantiate(equipListView.equipIconPref, equipListView.equipIconHolder.transform); 
                    equipListView.equipIconBuffer.Add(buffer);

                    // The lambda reads buffer.EquipData when the click happens, so it passes
                    // whatever data the icon holds then.
                    buffer.GetComponent<Button>().onClick.AddListener(() => { SelectIcon(buffer.EquipData); });
                    // Every icon, new or reused, then takes sibling index i. For example, a sorted
                    // list [A, C] over a buffer [A, B] destroys B, creates C and orders them A, C.
                    buffer.Load(sortEquipList[i]);
                }

                //順番入れ替え
                buffer.transform.SetSiblingIndex(i);
            }
        }

        /// <summary>
        /// 押された時の処理
        /// </summary>
        /// <param name="hotokeData">押された時の処理</param>
        protected virtual void SelectIcon(EquipData hotokeData)
        {
            
        }
        #endregion

        protected void Close()
        {
            OnCloseList.OnNext(0);
        }
    }
}
