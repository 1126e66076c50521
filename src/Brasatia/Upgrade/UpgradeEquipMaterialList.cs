/*
 * Lists other owned equipment with the same EquipID as a target so that several pieces can be
 * picked as upgrade materials. Initialize creates OnSelect, which SelectElement publishes to, so
 * it must run before any selection. SetTargetEquip fixes the target, the selection cap and the
 * material list, then rebuilds every element. Each accepted selection change updates the counter
 * and emits the selected serial IDs.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Brasatia.Common;
using Brasatia.Partner;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using CalbeTia;
using CalbeTia.Manager;

namespace Brasatia.Upgrade
{
    public class UpgradeEquipMaterialList : ElementList<CommonEquipIconElement, EquipData>
    {
        public EquipDetailPopUp equipDetailPopUpPref;
        /// <summary>
        /// Upper bound on selectableNum, however much level headroom the target has.
        /// </summary>
        private readonly int SELECT_ELEMENT_MAX = 10;

        public Text equipNum;
        public Text selectNum;

        public UpgradeModel model;

        /// <summary>
        /// Emits the selected serial IDs after each SelectElement call that passes the level guard.
        /// </summary>
        public Subject<List<int>> OnSelect { get; private set; }

        public EquipData Target { get; private set; }

        /// <summary>
        /// Equipment with the target's EquipID, excluding the target; it is also handed to the
        /// detail popup.
        /// </summary>
        private List<EquipData> materialList;

        public List<int> SelectEquipSerialIDList
        {
            get { return selectElementList.Select(each => each.Data.SerialID).ToList(); }
        }

        public List<EquipData> SelectEquipList
        {
            get { return selectElementList.Select(each => each.Data).ToList(); }
        }

        private EquipDetailPopUp equipDetailPopUp;

        public override void Initialize()
        {
            base.Initialize();

            OnSelect = new Subject<List<int>>();
        }

        public void SetTargetEquip(EquipData data)
        {
            RefleshSelectElement();
            Target = data;
            selectType = SelectType.multiple;
            // Cap is the level headroom, at most 10: Level 3 of MaxLevel 10 gives 7, Level 1 of 20
            // gives 10, and a maxed target gives 0.
            selectableNum = Mathf.Min(Target.MaxLevel - Target.Level, SELECT_ELEMENT_MAX);
            materialList = model.GetAllEquipList()
                .Where(each => each.SerialID != Target.SerialID && each.EquipID == data.EquipID).ToList();
            selectNum.text = selectElementList.Count() + "/" + selectableNum;
            equipNum.text = materialList.Count().ToString();
            UpdateElement(materialList);
        }

        protected override void SettingElement(CommonEquipIconElement element, EquipData data)
        {
            base.SettingElement(element, data);

            // The long-press subscription lives as long as the element's GameObject.
            element.GetLongAsObservable().Subscribe(_ =>
            {
                OnLongClick(data);
            }).AddTo(element.gameObject);

            // Equipped or protected equipment is grayed out.
            element.GrayOut(data.IsEquipped == 1 || data.IsProtected == 1);
        }

        private void OnLongClick(EquipData data)
        {
            // Only one detail popup exists at a time.
            if (equipDetailPopUp == null)
            {
                equipDetailPopUp = Instantiate(equipDetailPopUpPref);
                HeaderManager.SetFrontUI(equipDetailPopUp.gameObject);

                equipDetailPopUp.list = materialList;
                equipDetailPopUp.selectIndex = materialList.IndexOf(data);
                equipDetailPopUp.Initialize();
            }
        }

        /// <summary>
        /// Rebuilds from scratch: every element is destroyed before the base creates new ones, then
        /// sibling order follows the sorted list.
        /// </summary>
        public override void UpdateElement(List<EquipData> list, bool refreshSelect = true)
        {
            foreach (var item in elementBuffer)
            {
                Destroy(item.gameObject);
            }

            elementBuffer.Clear();
            base.UpdateElement(list, refreshSelect);

            var sort = GetSortList(list);
            for (var i = 0; i < sort.Count; i++)
            {
                var element = elementBuffer.Find(each => each.Data.SerialID == sort[i].SerialID);
                element.transform.SetSiblingIndex(i);
            }
        }

        protected override void SelectElement(CommonEquipIconElement element)
        {
            // Rejects a new element once Level plus the selected count exceeds MaxLevel, while
            // deselecting a selected element always passes. Example: Level 9 of 10 with 2 selected
            // gives 11 and blocks.
            if (!selectElementList.Contains(element) &&
                Target.Level + selectElementList.Count() > Target.MaxLevel)
            {
                return;
            }

            base.SelectElement(element);
            selectNum.text = selectElementList.Count() + "/" + selectableNum;
            OnSelect.OnNext(selectElementList.Select(each => each.Data.SerialID).ToList());
        }

        /// <summary>
        /// 限界突破のレベルに必要な経験値数MAXかどうか
        /// </summary>
        /// <returns></returns>
        private bool IsRequirementAwakeLevel()
        {
            // True when the target is at its maximum level.
            return Target.Level == Target.MaxLevel;
        }

        /// <summary>
        /// 現時点のレベルを加味した１が最大強化レベルだった場合の結果レベル
        /// </summary>
        /// <returns></returns>
        private int GetCurrentResultLevel()
        {
            // Level plus one per selected material, capped: Level 8 with 4 selected and MaxLevel
            // 10 gives 10.
            return Mathf.Min(Target.Level + selectElementList.Count(), Target.MaxLevel);
        }

        protected override List<EquipData> GetSortList(List<EquipData> list)
        {
            // Unequipped items come first because IsEquipped ascends; the sort is stable, so the
            // base order holds within each group.
            var mod = base.GetSortList(list).OrderBy(each => each.IsEquipped);
            return mod.ToList();
        }
    }
}
