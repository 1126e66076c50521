/*
 * One scenery tile. Render stores the data, hands the tap and long-tap callbacks to
 * ButtonEventController, sets the name, the optional price and the gray-out, and starts loading
 * the background sprite used as the icon image. Callbacks must be assigned before Render, because
 * later changes to OnTap or OnLongTap are not passed on until Render runs again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using CalbeTia;

namespace Brasatia.Scenery
{
    public class SceneryIcon : MonoBehaviour
    {
        [SerializeField]
        private Image SceneryImage;
        [SerializeField]
        private Text SceneryName;
        [SerializeField]
        private Image SceneryPriceFrame;
        [SerializeField]
        private Text SceneryPrice;

        [SerializeField]
        private GameObject GrayOut;

        [SerializeField]
        private GameObject SelectFrame;
        [SerializeField]
        private ButtonEventController buttonEventController;

        private SceneryData data;
        public SceneryData Data
        {
            get { return data; }
        }

        private Action onTap;
        public Action OnTap
        {
            set
            {
                onTap = value;
            }

            get
            {
                return onTap;
            }
        }

        private Action onLongTap;
        public Action OnLongTap
        {
            set
            {
                onLongTap = value;
            }

            get
            {
                return onLongTap;
            }
        }


        public void Render(SceneryData data,bool grayout,bool priceView = false)
        {
            // Null data leaves the icon unchanged, including its callbacks.
            if(data == null){ return; }

            this.data = data;
            buttonEventController.OnTap = onTap;
            buttonEventController.OnLongTap = onLongTap;

            SceneryName.text = data.name;

            SceneryPriceFrame.gameObject.SetActive(priceView);

            // The price text is written only when its frame is visible.
            if (priceView)
            {
                SceneryPrice.text = string.Format("{0:#,0}", data.price);
            }

            GrayOut.SetActive(grayout);

            if (grayout)
            {
                SceneryName.color = Color.gray;
                SceneryPrice.color = Color.gray;
            }

            SetIconImage(data.id);
        }

        private void SetIconImage(int id)
        {
            // Id 12 becomes "00012", which serves both as the BACKGROUND bundle name and as the
            // sprite asset name; the sprite arrives later through LoadComplete.
            string id_string = string.Format("{0:D5}", id);

            var operation = AssetBundleManager.LoadAssetAsync<Sprite>(
                bundleName: AssetbundleID.BACKGROUND(id_string),
                assetName: id_string,
                result: LoadComplete);
            
            StartCoroutine(operation);

        }

       private void LoadComplete(Sprite sprite)
       {
            SceneryImage.sprite = sprite;
       }
        
        /// <summary>
        /// The frame is the only selection state held here; ScenerySet keeps the selected id.
        /// </summary>
        public void SetSelected(bool selected = true)
        {
            SelectFrame.SetActive(selected);
        }
    }
}
