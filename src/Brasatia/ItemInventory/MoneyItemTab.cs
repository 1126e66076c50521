/*
 * Fills the money tab with unexpired bills of types 1 to 4 and passes its own RenderList as the
 * expire callback, so a bill that has just expired drops out of the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.ItemInventory
{
    public class MoneyItemTab : MonoBehaviour
    {
        [SerializeField]
        private Button TabButton;

        [SerializeField]
        private Transform Content;

        [SerializeField]
        private Transform PopupAnchor;

        [SerializeField]
        private GameObject MoneyNode;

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
            // 証書でタイプが1,2,3,4がポイント相当
            int[] typeList = { 1, 2, 3, 4 };
            // Returns only unexpired bills whose master type is in typeList, in the order of the
            // user's bill list.
            List<ItemDetailData> datas = ItemInventoryView.GetBillItemDetailDatas(typeList);

            // リストに入っているデータからアイテム数分生成して一覧表示する
            ItemInventoryView.RenderIconList(datas, Content, MoneyNode, ItemDetailPopup, PopupAnchor, () =>
            {
                this.RenderList();
            });
        }
    }
}
