/*
 * Builds the general shop's product list from the common shop master, pairing each product with
 * the user's purchase summary. It shows a limit notice image when any product item reports a
 * limit. Products that fail the start or end date check are not instantiated. onActiveView starts
 * the item text coroutines, and stopTextCoroutine stops every coroutine on this component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.Object;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol.Shop.Get;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Shop
{
    public class ShopItemView : MonoBehaviour
    {
        public Transform contentTransform;
        public Image limitAttentionImage;
        public GameObject prodcutPrefab;
        private List<ShopCommonMaster> master;
        private bool isLimitAttention = false;

        public event EventHandler onActiveEvent;

        /// <summary>
        /// 商品購入項目を初期化して生成する
        /// </summary>
        public void DoInitialize()
        {
            foreach (Transform variable in contentTransform)
            {
                Destroy(variable.gameObject);
            }

            // Rows are sorted descending on a bool. Rows with a nonzero total_count, or for which
            // the end date check returns true, come first. OrderByDescending is stable, so the
            // master order is kept within each group.
            master = MasterDataManager.Data.ShopCommon.OrderByDescending(a => a.total_count != 0 || a.end_at.ToDateTimeForEmptyAndPeriodCheck()).ToList();

            var userData = SingletonObject<ShopSummaryData>.Instance.shopGetData.summary_shop;

            // The flag is reset so that a rebuild does not keep an earlier true. Below, it becomes
            // true once any SetCommonData returns true and then stays true.
            isLimitAttention = false;
            var now = TimeSystemManager.Instance.Now;
            int TIMEINTERVAL = Int32.Parse(UnixTimeConverter.DateTimeToUnixTime(now));
            foreach (var product in master)
            {
                Debug.Log("product:" + product.product_id);
                if (product.start_at != null)
                {
                    DateTime startDate = DateTime.Parse(product.start_at);
                    if (startDate.StartCheck())
                        continue;
                }

                if (product.end_at != null)
                {
                    DateTime endDate = DateTime.Parse(product.end_at);
                    if (endDate.PeriodCheck())
                        continue;
                }

                var view = Instantiate(prodcutPrefab, contentTransform);
                var item = view.GetComponent<ProductItemView>();

                bool isLimit = item.SetCommonData(product, userData.FirstOrDefault(a => a.product_id == product.product_id));
                if (!isLimitAttention)
                    isLimitAttention = isLimit;
            }
            limitAttentionImage.gameObject.SetActive(isLimitAttention);
        }

        public void onActiveView()
        {
            foreach (Transform subTransform in contentTransform)
            {
                var content = subTransform.gameObject;
                var contentView = content.GetComponent<ProductItemView>();
                StartCoroutine(contentView.TextLoop());
            }
        }

        public void stopTextCoroutine()
        {
            StopAllCoroutines();
        }
    }
}
