/*
 * Keeps a list of equipment icons in step with a sorted list of EquipData, reusing the icons that
 * already exist. UpdateElement destroys icons whose data has left the list, hands only new data to
 * the base ElementList to create, then reorders all icons to the sorted order and shows the count.
 * Clicking an icon publishes its data through the reactive selectedEquip, while SettingElement
 * applies the highlight and the favorite mark to each element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brasatia.Common;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Partner
{
    /// <summary>
    /// 装備一覧内で使われているEquipIconElement全てのソート基盤
    /// </summary>
    public class EquipSortBase : ElementList<CommonEquipIconElement, EquipData>
    {
        public ReactiveProperty<EquipData> selectedEquip = new ReactiveProperty<EquipData>();

        // 選択中装備.念の為装備一覧にて管理
        [NonSerialized] public EquipData selectedEquipData;

        //　現在の装備数/最大装備数表示Text 右上
        public Text listNumText;

        public override void Initialize()
        {
            // Set before base.Initialize so the base starts with this sort property.
            sortButtonGroup.currentSortProperty.propertyName = base.sortTheyByProperty;

            base.Initialize();
        }

        /// <summary>
        /// 装備要素Prefab作成
        /// </summary>
        protected override CommonEquipIconElement CreateElementInstance()
        {
            var element = base.CreateElementInstance();
            element.GetComponent<Button>().onClick.AddListener(() => {
                // Reads the icon's data at click time, so a reused icon reports the item it
                // currently shows.
                selectedEquip.Value = element.equipIconImage.EquipData;
                Debug.LogFormat("{0}", element.equipIconImage.EquipData);
            });
            return element;
        }
        /// <summary>
        /// 設定
        /// </summary>
        protected override void SettingElement(CommonEquipIconElement element, EquipData data)
        {
            base.SettingElement(element, data);
            // Highlights by comparing with selectedEquipData, not with selectedEquip.
            element.equipIconImage.Select(data == this.selectedEquipData);

            var isFavoriteEquip = CalbeTia.Object.SingletonObject<GameData>.Instance.responseHomeFirst.user.favorite_equip_serial_id == data.SerialID;
            element.equipIconImage.IsFavoriteEquip(isFavoriteEquip);
        }

        /// <summary>
        /// 一覧更新
        /// </summary>
        public override void UpdateElement(List<EquipData> list, bool refreshSelect = true)
        {
            DataList = list;
            var sort = GetSortList(list);

            // リストには存在しないdataを特定してPrefabごと削除
            var exceptedIds = this.elementBuffer
            .Select(each => each.Data) // 現在生成中のデータを参照してリスト化
            .Except(sort)              // 渡されたリストから検索
            .Select(each => each.SerialID).ToList();

            // Example: icons for A, B and C and a sorted list C, A, D; B is destroyed, D is
            // created, the siblings become C, A, D and the text reads 3.
            foreach (var id in exceptedIds)
            {
                var element = this.elementBuffer.FirstOrDefault(each => each.Data.SerialID == id);
                this.elementBuffer.RemoveAll(each => each.Data.SerialID == id);
                Destroy(element.gameObject);
            }

            // リストには最初から存在しないデータを生成する
            var generateList = sort.Except(this.elementBuffer.Select(each => each.Data)).ToList();
            // Only items that have no icon yet are passed on, so existing icons are kept rather
            // than rebuilt.
            base.UpdateElement(generateList, refreshSelect);

            for (var i = 0; i < sort.Count; i++)
            {
                // Skips any sorted item that has no icon in the buffer.
                if (!this.elementBuffer.Any(each => each.Data.SerialID == sort[i].SerialID))
                {
                    continue;
                }
                var element = this.elementBuffer.Find(each => each.Data.SerialID == sort[i].SerialID);
                // The transform order follows the sorted order.
                element.transform.SetSiblingIndex(i);
            }
            listNumText.text = this.elementBuffer.Count.ToString();
        }

        public void SetSelectElement(EquipData equipData)
        {
            // The ReactiveProperty notifies subscribers only when the value changes.
            selectedEquip.Value = equipData;
        }
    }
}
