/*
 * Builds the paid-product list and a popup that shows downloaded text. DoInitialize creates the
 * popup hidden and wires the two text buttons to the ShowLawText coroutine. It then clears old
 * rows and creates one ProductItemView row per product of the current currency group, each paired
 * with its purchase summary from ShopSummaryData. The attention image turns on if any row returns
 * true from SetPaymentData. ShowLawText fills the popup, so DoInitialize must run first to create
 * lawObject.
 */
using CalbeTia;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol.Shop.Get;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Brasatia.Shop
{
    public class ShopDiaView : MonoBehaviour
    {
        public Transform contentTransform;
        public Image limitAttentionImage;

        public GameObject prodcutPrefab;

        public Button tokuteishoButton;
        public Button settlementButton;

        public LawFullTextObject lawObjectPref;
        [NonSerialized]
        public LawFullTextObject lawObject;

        private System.Collections.Generic.List<PaymentProductMaster> master;

        private bool isLimitAttention = false;
        
        /// <summary>
        /// Formats "android" into the file pattern, giving ASSET_STATIC_URL +
        /// "/eula/settlement_android.txt".
        /// </summary>
        private string settlementUrl { get {
                string url = FrameworkConfigure.ASSET_STATIC_URL;
                url += "/eula/" + string.Format(settlementTarget, "android");
                return url;
            } }
        private string paymentUrl { get {
                string url = FrameworkConfigure.ASSET_STATIC_URL;
                url += "/eula/" + string.Format(paymentTarget, "android");
                return url;
            } }

        string settlementTarget = "settlement_{0}.txt";
        string paymentTarget = "payment_{0}.txt";

        public void DoInitialize()
        {
            lawObject = Instantiate(lawObjectPref);
            CommonDialog.ShowAsDialog(lawObject.gameObject);

            lawObject.transform.Find("CloseButton").GetComponent<Button>().onClick.AddListener(()=> {
                lawObject.gameObject.SetActive(false);
            });

            settlementButton.onClick.AddListener(()=> {
                StartCoroutine(ShowLawText(settlementUrl));
            });
            tokuteishoButton.onClick.AddListener(() => {
                StartCoroutine(ShowLawText(paymentUrl));
            });

            lawObject.gameObject.SetActive(false);
            // Rows from an earlier call are removed so a repeated initialization does not stack
            // duplicates; Unity destroys them at the end of the frame.
            foreach (Transform tr in contentTransform)
            {
                GameObject.Destroy(tr.gameObject);
            }

            var currencyGroup = PlatformInfo.CurrentCurrencyGroup;
            // Sorting descending on a bool puts rows whose key is true first: a nonzero
            // total_count, or the end_at check returning true. The sort is stable, so master order
            // is kept within each half.
            master = MasterDataManager.Data.PaymentProduct.Where((a) => a.group_id == (int)currencyGroup).OrderByDescending((a) => a.total_count != 0 || a.end_at.ToDateTimeForEmptyAndPeriodCheck()).ToList();
            var payment_summary = CalbeTia.Object.SingletonObject<ShopSummaryData>.Instance.shopGetData.summary_payment;
            isLimitAttention = false;
            foreach (var product in master)
            {
                var prodcutObj = Instantiate(prodcutPrefab, contentTransform);
                var item = prodcutObj.GetComponent<ProductItemView>();
                // The summary argument is the default value when no entry has this product_id.
                var res = item.SetPaymentData(product, payment_summary.FirstOrDefault((a) => a.product_id == product.product_id));
                // Once a row returns true the flag stays set, but every later row is still built.
                if (!isLimitAttention)
                {
                    isLimitAttention = res;
                }
            }
            limitAttentionImage.gameObject.SetActive(isLimitAttention);
        }
        public IEnumerator ShowLawText(string target)
        {
            using (UnityWebRequest www = UnityWebRequest.Get(target))
            {
                yield return www.SendWebRequest();
                if (www.isNetworkError || www.isHttpError)
                {
                    Debug.LogError(www.error);
                }
                else
                {
                    lawObject.gameObject.SetActive(true);
                    lawObject.fullText.text = www.downloadHandler.text;
                    var trans = lawObject.transform.Find("FullText");
                    // A value of 1.0 scrolls back to the top, so each newly loaded text starts at
                    // its beginning.
                    trans.GetChild(0).GetComponent<ScrollRect>().verticalNormalizedPosition = 1.0f;
                }
            }
        }
    }
}
