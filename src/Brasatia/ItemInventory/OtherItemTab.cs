/*
 * Builds the other tab from unexpired bills of types 7 and 8 followed by every held consumable,
 * and passes RenderList as the expire callback so the list is rebuilt after an expired item's
 * dialog is confirmed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.ItemInventory
{
    public class OtherItemTab : MonoBehaviour
    {
        [SerializeField]
        private Button TabButton;

        [SerializeField]
        private Transform Content;

        [SerializeField]
        private Transform PopupAnchor;

        [SerializeField]
        private GameObject ItemIcon;

        [SerializeField]
        private GameObject ItemDetailPopup;

        public void Initialize()
        {
            RenderList();
        }

        public void OnTabClicked()
        {
        }

        public void RenderList()
        {
            // 証書でタイプ:7,8のデータと消費系データのリスト取得
            int[] typeList = { 7, 8 };
            List<ItemDetailData> cerDatas = ItemInventoryView.GetBillItemDetailDatas(typeList);
            // Consumables are filtered neither by type nor by expiry.
            List<ItemDetailData> consumDatas = ItemInventoryView.GetConsumbleItemDetailDatas();

            // リストを結合する
            List<ItemDetailData> datas = new List<ItemDetailData>();
            // The icons appear in this list's order, bills first and then consumables.
            datas.AddRange(cerDatas);
            datas.AddRange(consumDatas);

            // リストに入っているデータからアイテム数分生成して一覧表示する
            ItemInventoryView.RenderIconList(datas, Content, ItemIcon, ItemDetailPopup, PopupAnchor, () =>
            {
                this.RenderList();
            });
        }
    }
}
