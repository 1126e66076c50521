/*
 * Shows one bulk set as a clickable thumbnail with its name. SetBulkData copies the set into
 * currentBulkData and routes thumbnail clicks to OnClickThumbImage.
 */
using System;
using CalbeTia;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brasatia.Garden.Furniture
{
    public class FurnitureShopBulkListController : MonoBehaviour
    {
        /// <summary>
        /// Marked Serializable so Unity can serialize it in the public currentBulkData field; it
        /// carries the set's furniture ids alongside totalPrice.
        /// </summary>
        [Serializable]
        public class BulkData
        {
            public int bulkId;
            public string name;
            public string alias;
            public string released_at;
            public string description;
            public int[] furnitureIdList;
            public int totalPrice;
        }

        public BulkData currentBulkData;
        public Action OnClickThumbImage;

        public Image thumbImage;
        public Text nameText;

        public void SetBulkData(Sprite setIconSprite, BulkData setBulkData)
        {
            nameText.text = string.Empty;
            thumbImage.sprite = setIconSprite;
            // Copies field by field into the existing currentBulkData, so that object must already
            // exist. totalPrice is not copied, and furnitureIdList shares the caller's array.
            currentBulkData.alias = setBulkData.alias;
            currentBulkData.bulkId = setBulkData.bulkId;
            currentBulkData.name = setBulkData.name;
            currentBulkData.description = setBulkData.description;
            currentBulkData.released_at = setBulkData.released_at;
            currentBulkData.furnitureIdList = setBulkData.furnitureIdList;
            nameText.text = currentBulkData.name;

            this.thumbImage.SetPlaySE(SeId.ID_00001_CONFIRM);
            this.thumbImage.OnPointerClickAsObservable()
                .Subscribe(_ => {
                    Debug.Log("is Thumb Click");
                    // Invoked without a null check, so OnClickThumbImage must be assigned before
                    // the thumbnail is clicked.
                    OnClickThumbImage();
                });
        }
    }
}
