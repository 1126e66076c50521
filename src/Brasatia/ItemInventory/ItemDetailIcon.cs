/*
 * Fills one inventory icon from an ItemDetailData. Name, description and count go into whichever
 * text fields are assigned, and the image is set later, after the shared Common sprite atlas
 * finishes loading in a coroutine.
 */
using CalbeTia;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace Brasatia.ItemInventory
{
    public class ItemDetailIcon : MonoBehaviour
    {
        [SerializeField]
        private Image ItemImage;

        [SerializeField]
        private Text ItemName;

        [SerializeField]
        private Text ItemDescription;

        [SerializeField]
        private Text ItemNum;

        public Button button;

        private ItemDetailData data;

        private string iconName;


        public void Render(ItemDetailData data)
        {
            // A null entry leaves the icon as it was.
            if(data == null)
            {
                return;
            }
        

            this.data = data;


            SetIconImage();
            if (ItemName != null)
            {
                ItemName.text = data.name;
            }

            if (ItemDescription != null)
            {
                ItemDescription.text = data.description;
                
            }
            if (ItemNum != null)
            {
                ItemNum.text = data.num.ToString();
            }
        }

        private void SetIconImage()
        {
            // The sprite name is the item type's icon prefix followed by the id. It is kept in a
            // field because LoadComplete reads it when the atlas arrives, so if Render is called
            // again before the load ends, the later call decides which sprite is picked.
            iconName = ItemInventoryController.GetItemIconName(data.itemType) + data.id.ToString();
            IEnumerator enumerator =  AssetBundleManager.LoadAssetAsync<SpriteAtlas>(AssetbundleID.COMMON,"Common", LoadComplete);
            StartCoroutine(enumerator);
        }

        private void LoadComplete(SpriteAtlas sprite)
        {
            ItemImage.sprite = sprite.GetSprite(iconName);
        }

    }
}
