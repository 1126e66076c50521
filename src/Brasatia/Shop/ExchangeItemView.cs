/*
 * Fills one exchange-shop row from a ShopExchangeMaster and the user's optional exchange summary:
 * icon, name, description, cost, and limit labels for days left and remaining count. When both
 * limits apply, TextLoop swaps the two labels every interval seconds. Tapping the row opens a
 * one-reward or set confirm window, depending on how many ExchangeTo rows match. If the period has
 * already ended, it instead shows a dialog and reloads ShopExchangeView on the tab for the row's
 * category. Each SetExchangeData call adds a click listener and appends to limits, so it is meant
 * to run once per row.
 */
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.Object;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol.Shop.Get;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Shop
{
    public class ExchangeItemView : MonoBehaviour
    {
        public CommonIconImage productIconImage;
        public Text productName;
        public Text productDescription;

        public Image limitAttentionBase;
        public Text limitNumText;

        public Button exchangeButton;// 選択ボタン
        public Text exchangeNum;

        public Image notExchangeMask;//選択不可マスク画像

        /// <summary>
        /// Handed to the confirm window's submode; it is set from code, not the inspector, and
        /// starts as NONE.
        /// </summary>
        [System.NonSerialized] public SUB_VIEWMODE subMode = SUB_VIEWMODE.NONE;

        public GameObject exchangeOneConfirmWindow;
        public GameObject exchangeSetConfirmWindow;
        /// <summary>
        /// Labels cycled by TextLoop; SetExchangeData appends the days text first, then the
        /// remaining count.
        /// </summary>
        List<string> limits = new List<string>();
        /// <summary>
        /// Seconds each label stays before TextLoop shows the next.
        /// </summary>
        readonly int interval = 3;
        public void SetExchangeData(ShopExchangeMaster master, ResponseShopGetSummary_exchange user = null)
        {
            // isTicket is never changed, so the unlimited branch always picks the
            // "indefinite_flame_on" sprite.
            bool isTicket = true;
            // Icon
            var data = MasterData.GetExchangeTo(master.exchange_id);
            // With one reward, the icon name is the type prefix plus object_id; for example,
            // prefix P and id 12 give "P_12".
            if (data.Count == 1)//単品の場合指定アイコンを表示
            {
                var prefix = Consts.GameEntityTypeToIconNamePrefix(data[0].object_type);
                productIconImage.SetSpriteByAsset(AssetbundleID.COMMON, string.Format("{0}_{1}", prefix, data[0].object_id), "Common", false, false);
            }
            else //複数の場合はIconをshop_iconから読み込む
            {
                // With zero or several rewards, the icon comes from the shop-icon bundle; for
                // example, exchange_id 5 loads "icon_5".
                productIconImage.sprite = CalbeTia.AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.SHOP_ICON, string.Format("icon_{0}", master.exchange_id));
            }

            // Name
            productName.text = master.name;

            // Description
            productDescription.text = master.description;

            // 消費数
            var exchangeFrom =
                MasterDataManager.Data.ExchangeFrom
                    .First(a => a.from_id == master.exchange_id);
            // The First lookup above throws InvalidOperationException when no ExchangeFrom row has
            // from_id equal to exchange_id; object_quantity is the cost shown on the button.
            exchangeNum.text = exchangeFrom.object_quantity.ToString();
            // 選択ボタン
            exchangeButton.onClick.AddListener(() =>
            {
                ShowCommonConfirmDialog(master.product_id, master.exchange_id);
            });

            # region 制限画像

            //無制限なら無制限表示を表示して以下の処理を行わない
            if (master.end_at == null && master.total_count == 0)
            {
                // Unlimited means no end_at and total_count 0. The early return leaves limits
                // empty and limitAttentionBase visible with the unlimited frame.
                limitAttentionBase.SetSpriteByAsset(AssetbundleID.SHOP, isTicket ? "indefinite_flame_on" : "indefinite_flame", "Shop", false, true);
                limitNumText.gameObject.SetActive(false);
                return;
            }

            //期限指定があったら、
            if (master.end_at != null)
            {
                //決められた日付の日数を調べて、0よりなら表示、0以下なら非表示
                var dt = DateTime.Parse(master.end_at);
                // For example, end_at 18 hours after TimeSystemManager's Now gives Days 0 and
                // "最終日"; 3 days and 5 hours later gives "3日".
                var diff = dt - TimeSystemManager.Instance.Now;
                // Any time past end_at, even less than a full day, disables the entry.
                if (diff < TimeSpan.Zero)
                {
                    // Hides the label objects, but the count branch below may still add a label,
                    // which is then written to a hidden Text.
                    ChangeExchangeStatus(false);
                }
                else
                {
                    string text_day = (diff.Days <= 0) ? "最終日" : $"{diff.Days}日";
                    limits.Add(text_day);
                }
            }

            //// 発行数指定があったら、現在の交換数を取って、最大発行数-現在の交換数が0以下なら交換不可にする
            var total_count = master.total_count;
            // A null summary counts as zero exchanges so far.
            var user_count = user == null ? 0 : user.total_count;
            // For example, total 10 and user 7 leave 3, shown as "3個"; user 10 leaves 0 and the
            // row is disabled.
            var remains = total_count - user_count;
            if (master.total_count > 0)
            {
                if (remains <= 0)
                {
                    ChangeExchangeStatus(false);
                }
                else
                {
                    limits.Add($"{remains}個");
                }
            }

            // This happens, for example, when the period has passed and there is no count limit.
            if (limits.Count == 0)
            {
                limitAttentionBase.gameObject.SetActive(false);
                limitNumText.gameObject.SetActive(false);
            }
            else
            {
                limitNumText.text = limits[0];
                if (limits.Count > 1)
                {
                    // Only started when both a days label and a count label exist.
                    StartCoroutine(TextLoop());
                }

            }
            # endregion
        }

        public IEnumerator TextLoop()
        {
            if (limits == null || limits.Count <= 1)
            {
                yield break;
            }
            // If ChangeExchangeStatus hid the label, or the row is inactive, the loop never
            // starts; the check runs only once.
            if (!limitNumText.gameObject.activeInHierarchy)
            {
                yield break;
            }
            int idx = 0;
            while (true)
            {
                // With two labels, idx goes 1, 0, 1, …; the first pass shows limits[1] at once,
                // since SetExchangeData already showed limits[0].
                idx = (idx + 1 < limits.Count) ? ++idx : 0;
                limitNumText.text = limits[idx];
                yield return new WaitForSeconds(interval);
            }
        }

        /// <summary>
        /// product_id selects the ShopExchange row (First throws if none), and the number of
        /// ExchangeTo rows for exchange_id picks the window type.
        /// </summary>
        public void ShowCommonConfirmDialog(int product_id, int exchange_id)
        {
            var data =
                MasterDataManager.Data.ShopExchange
                    .First(a => a.product_id == product_id);

            var datamatch =
                MasterDataManager.Data.ExchangeTo
                    .Where(a => a.to_id == exchange_id);

            if (datamatch.Count() <= 0)
            {
                // An exchange with no reward rows opens nothing and throws.
                throw new UnityException("exchange data is not found.");
            }

            if (data.end_at != null)
            {
                var dt = DateTime.Parse(data.end_at);
                var diff = dt - TimeSystemManager.Instance.Now;
                // Re-checks the period at tap time, because the row may have been built before
                // end_at passed; closing the dialog rebuilds the view on this row's category tab.
                if (diff < TimeSpan.Zero)
                {
                    CommonDialog.ShowConfirmDialog("交換可能期間が過ぎています。", () =>
                    {
                        Debug.Log("call Close:");

                        reloadExchangeView(data.category);

                    });
                    return;
                }
            }
            GameObject confirmObj;
            ConfirmWindowBase confirm;
            // Both window types are handled through ConfirmWindowBase, so submode and Initialize
            // are set the same way.
            if (datamatch.Count() == 1)
            {
                confirmObj = Instantiate(exchangeOneConfirmWindow);
                confirm = confirmObj.GetComponent<OneConfirmWindow>();
                confirm.submode = this.subMode;
            }
            else
            {
                confirmObj = Instantiate(exchangeSetConfirmWindow);
                confirm = confirmObj.GetComponent<SetConfirmWindow>();
                confirm.submode = this.subMode;
            }

            confirm.Initialize(product_id, exchange_id);

            HeaderManager.SetFrontUI(confirmObj);

            // Asks the first ShopExchangeViewBase in the scene to stop its text coroutine while
            // the confirm window is open.
            var view = FindObjectOfType<ShopExchangeViewBase>();
            view.stopTextCoroutine();
        }

        /// <summary>
        /// Every shown call passes false: this shows the mask, hides the limit frame, label and
        /// cost, and disables the button.
        /// </summary>
        void ChangeExchangeStatus(bool status)
        {
            notExchangeMask.gameObject.SetActive(!status);
            limitAttentionBase.gameObject.SetActive(status);
            limitNumText.gameObject.SetActive(status);
            exchangeButton.interactable = status;
            exchangeNum.gameObject.SetActive(status);
        }

        public void reloadExchangeView(int category)
        {
            Debug.Log("reloadExchangeView:" + category);
            var controller = FindObjectOfType<ShopExchangeView>();
            // DoInitialize runs before ChangeTab; category 1 maps to TICKET, 2 to LIMITED, and any
            // other value to MATERIAL.
            controller.DoInitialize();
            if (category == 1)
            {
                controller.ChangeTab(SUB_VIEWMODE.TICKET, true);
            }
            else if (category == 2)
            {
                controller.ChangeTab(SUB_VIEWMODE.LIMITED, true);
            }
            else
            {
                Debug.Log("load material");
                controller.ChangeTab(SUB_VIEWMODE.MATERIAL, true);
            }
        }
    }
}
