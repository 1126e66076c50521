/*
 * Shared base for the exchange sub-views: each subclass picks its master rows, and DoInitialize
 * rebuilds one prefab item per row, pairing each item with the user's exchange summary for the
 * same product id. GetUserData keeps only summaries whose product appears among master rows that
 * pass the start and end date checks. onActiveView starts each item's text coroutine on this
 * component, and stopTextCoroutine stops all of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalbeTia.Manager;
using CalbeTia.Object;
using Brasatia.Common.Master;
using Brasatia.Protocol.Shop.Get;
using UnityEngine;

namespace Brasatia.Shop
{
    public abstract class ShopExchangeViewBase : MonoBehaviour
    {
        public GameObject exchangeContent;
        public GameObject exchangePrefab;

        /// <summary>
        /// マスターデータのリストを取得する
        /// </summary>
        public abstract List<ShopExchangeMaster> GetMasterData();
        /// <summary>
        /// ユーザーデータのリストを取得する
        /// </summary>
        public virtual List<ResponseShopGetSummary_exchange> GetUserData()
        {
            List<ResponseShopGetSummary_exchange> target = new List<ResponseShopGetSummary_exchange>();
            List<ShopExchangeMaster> masterList = GetMasterData();
            List<ShopExchangeMaster> newMasterList = new List<ShopExchangeMaster>();
            foreach (var master in masterList)
            {
                // A row is left out when StartCheck on start_at or PeriodCheck on end_at returns
                // true. A null date skips its check.
                if (master.start_at != null)
                {
                    DateTime startDate = DateTime.Parse(master.start_at);
                    if (startDate.StartCheck())
                        continue;
                }

                if (master.end_at != null)
                {
                    DateTime endDate = DateTime.Parse(master.end_at);
                    if (endDate.PeriodCheck())
                        continue;
                }
                newMasterList.Add(master);
            }


            // Summaries are read from the ShopSummaryData singleton, so that data must be loaded
            // before this runs. Summaries without a date-valid master row are dropped.
            foreach (var exchange in SingletonObject<ShopSummaryData>.Instance.shopGetData.summary_exchange)
            {
                if (newMasterList.Any(a => a.product_id == exchange.product_id))
                    target.Add(exchange);
            }
            return target;
        }

        /// <summary>
        /// 交換具を初期化して生成する
        /// </summary>
        /// <returns>交換具の数</returns>
        public virtual int DoInitialize()
        {
            // Old items are destroyed first so that repeated initialization does not duplicate
            // them. Destroy takes effect at the end of the frame, so the old children stay under
            // the content until then.
            foreach (Transform variable in exchangeContent.transform)
            {
                Destroy(variable.gameObject);
            }

            int itemCount = 0;

            List<ShopExchangeMaster> masterList = GetMasterData();
            List<ResponseShopGetSummary_exchange> userDataList = GetUserData();
            // An item is built for every master row, not only the date-valid ones. A row with no
            // matching summary is passed null from FirstOrDefault.
            foreach (var product in masterList)
            {
                var exchange = Instantiate(exchangePrefab, exchangeContent.transform);
                ExchangeItemView itemView = exchange.GetComponent<ExchangeItemView>();
                itemView.SetExchangeData(product, userDataList.FirstOrDefault(a => a.product_id == product.product_id));
                // Category 1 maps to TICKET, 2 maps to LIMITED, and any other value maps to
                // MATERIAL.
                if (product.category == 1)
                    itemView.subMode = SUB_VIEWMODE.TICKET;
                else if (product.category == 2)
                    itemView.subMode = SUB_VIEWMODE.LIMITED;
                else
                    itemView.subMode = SUB_VIEWMODE.MATERIAL;
                itemCount++;
            }

            // The count equals the number of master rows; ShopExchangeView hides the tab when it
            // is 0.
            return itemCount;
        }

        public void onActiveView()
        {
            foreach (Transform subTransform in exchangeContent.transform)
            {
                var content = subTransform.gameObject;
                var contentView = content.GetComponent<ExchangeItemView>();
                StartCoroutine(contentView.TextLoop());
            }
        }

        public void stopTextCoroutine()
        {
            StopAllCoroutines();
        }
    }
}
