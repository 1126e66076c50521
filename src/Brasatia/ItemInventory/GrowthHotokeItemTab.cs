/*
 * Inventory tab listing the items of type id 5. Initialize builds the list once, and the list
 * rebuilds itself whenever the shared renderer invokes its callback.
 */
using System.Collections.Generic;
using CalbeTia;
using Brasatia.Protocol.DataFormat;
using UnityEngine;

namespace Brasatia.ItemInventory
{
    public class GrowthHotokeItemTab : MonoBehaviour


    {
        [SerializeField]
        private UnityEngine.UI.Button TabButton;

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
            int[] itemTypeId = {5};
            List<ItemDetailData> datas = ItemInventoryView.GetBillItemDetailDatas(itemTypeId);

            // The callback reruns RenderList, which fetches the items again and renders a new list
            // into the same content.
            ItemInventoryView.RenderIconList(datas, Content, ItemIcon, ItemDetailPopup, PopupAnchor, () => {
                RenderList();
            });
        }
    }
}
