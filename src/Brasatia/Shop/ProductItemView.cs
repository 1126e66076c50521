/*
 * Fills one shop row either as a paid product (SetPaymentData) or as an item exchange
 * (SetCommonData). Each returns true when the row has an end date or a positive remaining count.
 * Limit labels are cycled by TextLoop, and a row whose period or stock has run out deactivates
 * itself. A paid purchase runs PaymentConfirm: birthday registration on Google Play or iOS if
 * missing, an age check with an optional underage confirmation, then TryPurchase. TryPurchase
 * verifies, calls IAPManager.Purchase, and on success runs AfterSuccessAction. AfterSuccessAction
 * tracks revenue, commits the receipt, shows the result and reopens the DIA view. An exchange tap
 * goes to ShowCommonConfirmDialog.
 */
using CalbeTia;
using CalbeTia.IAP;
using CalbeTia.Manager;
using CalbeTia.Object;
using com.adjust.sdk;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol;
using Brasatia.Protocol.Shop.Get;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Shop
{
    public class ProductItemView : MonoBehaviour
    {
        public CommonIconImage productIcon; // アイコン
        public Text productName; // 商品名
        public Text productDescription; // 説明
        public Image limitNumBase; public Text limitText; // 制限表示

        public Button purchaseButton; public Text purchasePriceText; // 購入ボタン

        public Button tradeButton; public Text tradeNumText; // トレードボタン

        public Image limitAttention; // 期限アラート表示
        public Image cantPurchaseMask;//購入不可画像

        public GameObject BuyOneConfirmWindow;
        public GameObject BuySetConfirmWindow;
        public GameObject birthDayRegistrationWindow;
        public GameObject underageConfirmWindow;

        /// <summary>
        /// Recreated on each Set call, so labels from an earlier call are dropped.
        /// </summary>
        List<string> limitTexts;

        /// <summary>
        /// For example, a price of 120 is shown as "120ポイント" in the DMM currency group and as
        /// "120円" elsewhere.
        /// </summary>
        const string POINT_UNIT = "{0}ポイント";
        const string YEN_UNIT = "{0}円";

        /// <summary>
        /// Products in this group_id skip Adjust revenue tracking in AfterSuccessAction.
        /// </summary>
        const int DMM_GROUP_ID = 3;


        /// <summary>
        /// Seconds between label switches in TextLoop.
        /// </summary>
        readonly int interval = 3;
        /// <summary>
        /// A null payment summary counts as zero purchases.
        /// </summary>
        public bool SetPaymentData(PaymentProductMaster masterData, ResponseShopGetSummary_payment payment = null)
        {
            var isShow = false;

            limitTexts = new List<string>();

            //Icon
            productIcon.SetSpriteByAsset(AssetbundleID.COMMON, "item_houjyu_small", "Common", false, true);

            // Name
            productName.text = masterData.name;

            // Description
            productDescription.text = masterData.description;


            if (PlatformInfo.CurrentCurrencyGroup == CurrencyGroup.DMM)
            {
                purchasePriceText.text = string.Format(POINT_UNIT, masterData.price);
            }
            else
            {
                purchasePriceText.text = string.Format(YEN_UNIT, masterData.price);
            }



            // 期間指定なしならAlert非表示
            limitAttention.gameObject.SetActive(false);

            //购买 
            PaymentProductMaster _masterData = masterData;
            purchaseButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            Debug.Log(masterData.product_id.ToString());
            // The handler captures this call's master data; each call adds one more listener.
            purchaseButton.onClick.AddListener(() =>
            {
                StartCoroutine(PaymentConfirm(_masterData));

            });

            #region 制限
            if (masterData.end_at != null)
            {
                limitAttention.gameObject.SetActive(true);
                Debug.unityLogger.Log("masterData.end_at" + masterData.end_at);
                // isShow becomes true for any end date, even one already past.
                isShow = true;
                //決められた日付の日数を調べて、0よりなら表示、0以下なら非表示
                var dt = DateTime.Parse(masterData.end_at);
                var diff = dt - TimeSystemManager.Instance.Now;

                // TimeSpan.Days truncates toward zero, so the row is hidden only once end_at is a
                // full day past; 10 hours past gives Days 0 and shows "最終日".
                if (diff.Days < 0)
                {
                    this.gameObject.SetActive(false);
                }
                else
                {
                    string text_day = (diff.Days <= 0) ? "最終日" : $"{diff.Days}日";
                    limitTexts.Add(text_day);
                    limitAttention.SetSpriteByAsset(AssetbundleID.SHOP, "limit_attention_item", "Shop", false, true);
                }
            }
            //現在の購入個数をサーバから取って、最大発行数-現在の購入数が0以下なら「押し出し処理」
            var user_count = payment == null ? 0 : payment.total_count;
            // For example, total_count 3 with 1 bought leaves 2, shown as "2個"; with 3 bought the
            // row is hidden.
            var remains = masterData.total_count - user_count;

            if (masterData.total_count > 0)
            {
                limitAttention.gameObject.SetActive(true);

                if (remains <= 0)
                {
                    this.gameObject.SetActive(false);
                }
                else if (remains > 0)
                {
                    isShow = true;
                    limitTexts.Add($"{remains}個");
                }
                // Set after the period sprite, so a count limit's sprite wins when both limits
                // exist.
                limitAttention.SetSpriteByAsset(AssetbundleID.SHOP, "limit_attention_item2", "Shop", false, true);
            };

            // Only the label frame and text are hidden; limitAttention keeps whatever state the
            // branches above gave it.
            if (limitTexts.Count <= 0)
            {
                limitNumBase.gameObject.SetActive(false);
                limitText.gameObject.SetActive(false);
            }
            else
            {
                limitText.text = limitTexts[0];
                if (limitTexts.Count > 1)
                {
                    StartCoroutine(TextLoop());
                }
            }
            #endregion
            return isShow;
        }


        /// <summary>
        /// Same layout as SetPaymentData, but for an exchange: the purchase button is hidden and
        /// the trade button shows the cost.
        /// </summary>
        public bool SetCommonData(ShopCommonMaster masterData, ResponseShopGetSummary_shop summaryShop = null)
        {
            var isShow = false;

            limitTexts = new List<string>();

            // Icon
            var data = MasterData.GetExchangeTo(masterData.exchange_id);
            if (data.Count == 1)//単品の場合指定アイコンを表示
            {
                var prefix = Consts.GameEntityTypeToIconNamePrefix(data[0].object_type);
                productIcon.SetSpriteByAsset(AssetbundleID.COMMON, string.Format("{0}_{1}", prefix, data[0].object_id), "Common", false, false);
            }
            else //複数の場合はIconをshop_iconから読み込む
            {
                productIcon.sprite = CalbeTia.AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.SHOP_ICON, string.Format("icon_{0}", masterData.exchange_id));
            }

            // Name
            productName.text = masterData.name;

            // Description
            productDescription.text = masterData.description;


            //ここから下共通
            //生交換ボタンは使わないので、非表示
            this.purchaseButton.gameObject.SetActive(false);

            //消費量　計算
            List<ExchangeFromMaster> exchanges = MasterDataManager.Data.ExchangeFrom;
            // First throws InvalidOperationException when no ExchangeFrom row matches exchange_id.
            int num = exchanges.First(a => a.from_id == masterData.exchange_id).object_quantity;
            tradeButton.gameObject.SetActive(true);
            tradeNumText.text = num.ToString();

            tradeButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            tradeButton.onClick.AddListener(() =>
            {
                ShowCommonConfirmDialog(masterData.product_id, masterData.exchange_id);
            });

            #region 制限
            // Unlike SetPaymentData, this method never turns limitAttention on; it only hides it
            // when no label results.
            if (masterData.end_at != null)//期間指定が存在したら
            {
                isShow = true;
                //決められた日付の日数を調べて、0よりなら表示、0以下なら非表示
                var dt = DateTime.Parse(masterData.end_at);
                // Same truncation as in SetPaymentData: the row is hidden only after a full day
                // past end_at.
                var diff = dt - TimeSystemManager.Instance.Now;

                if (diff.Days < 0)
                {
                    this.gameObject.SetActive(false);
                }
                else
                {
                    string text_day = (diff.Days <= 0) ? "最終日" : $"{diff.Days}日";
                    limitTexts.Add(text_day);
                    limitAttention.SetSpriteByAsset(AssetbundleID.SHOP, "limit_attention_item", "Shop", false, true);
                }
            }
            //現在の購入個数をサーバから取って、最大発行数-現在の購入数が0以下なら「押し出し処理」
            var user_count = summaryShop == null ? 0 : summaryShop.total_count;
            // For example, total_count 5 with 5 used leaves 0 and hides the row.
            var remains = masterData.total_count - user_count;

            if (masterData.total_count > 0)
            {
                if (remains <= 0)
                {
                    this.gameObject.SetActive(false);
                }
                else if (remains > 0)
                {
                    isShow = true;
                    limitTexts.Add($"{remains}個");
                }
                limitAttention.SetSpriteByAsset(AssetbundleID.SHOP, "limit_attention_item2", "Shop", false, true);
            };
            
            if (limitTexts.Count <= 0)
            {
                limitAttention.gameObject.SetActive(false);
                limitNumBase.gameObject.SetActive(false);
                limitText.gameObject.SetActive(false);
            }
            else
            {
                limitText.text = limitTexts[0];
                if (limitTexts.Count > 1)
                {
                    // With both a days label and a count label, the tab sprite replaces the
                    // single-limit sprite.
                    limitAttention.SetSpriteByAsset(AssetbundleID.SHOP, "limit_attention_tab", "Shop", false, true);
                    StartCoroutine(TextLoop());
                }
            }
            #endregion
            return isShow;
        }

        /// <summary>
        /// With status false, limitNumBase is shown with the "cant" frame and the mask is shown;
        /// the trade button and its count follow status.
        /// </summary>
        void ChangeProductStatus(bool status)
        {
            if (!status)
            {
                limitNumBase.gameObject.SetActive(!status);
                limitNumBase.SetSpriteByAsset(AssetbundleID.SHOP, "cant_limited_number_flame", "Shop", false, true);
            }
            tradeButton.interactable = status;
            tradeNumText.gameObject.SetActive(status);
            cantPurchaseMask.gameObject.SetActive(!status);
        }

        public IEnumerator TextLoop()
        {
            // Unlike ExchangeItemView.TextLoop, this does not check whether the label is active.
            if (limitTexts == null)
            {
                yield break;
            }
            if (limitTexts.Count <= 1)
            {
                yield break;
            }
            int idx = 0;
            while (true)
            {
                // With two labels this alternates 1, 0, 1, …, starting with the label not yet
                // shown.
                idx = (idx + 1 < limitTexts.Count) ? ++idx : 0;
                limitText.text = limitTexts[idx];
                yield return new WaitForSeconds(interval);
            }
        }

        public void ShowCommonConfirmDialog(int product_id, int exchange_id)
        {
            // The row is looked up in ShopCommon, not ShopExchange; First throws if product_id is
            // absent.
            var data =
                MasterDataManager.Data.ShopCommon
                    .First(a => a.product_id == product_id);

            var datamatch =
                MasterDataManager.Data.ExchangeTo
                    .Where(a => a.to_id == exchange_id);

            if (datamatch.Count() <= 0)
            {
                throw new UnityException("exchange data is not found.");
            }

            if (data.end_at != null)
            {
                var dt = DateTime.Parse(data.end_at);
                var diff = dt - TimeSystemManager.Instance.Now;
                // Re-checks at tap time, with the same full-day truncation; closing the dialog
                // rebuilds ShopItemView.
                if (diff.Days < 0)
                {
                    CommonDialog.ShowConfirmDialog("購入可能期間が過ぎています。", () =>
                    {
                        reloadCommonView();
                    });
                    return;
                }
            }
            GameObject confirmObj;
            //1つの場合と複数の場合から選択して表示する。
            if (datamatch.Count() == 1)
            {
                // One reward row opens the single confirm window; two or more open the set window.
                confirmObj = Instantiate(BuyOneConfirmWindow);
                OneConfirmWindow confirm = confirmObj.GetComponent<OneConfirmWindow>();
                confirm.Initialize(product_id, exchange_id);
            }
            else
            {
                confirmObj = Instantiate(BuySetConfirmWindow);
                SetConfirmWindow confirm = confirmObj.GetComponent<SetConfirmWindow>();
                confirm.Initialize(product_id, exchange_id);
            }

            HeaderManager.SetFrontUI(confirmObj);

            // Asks the first ShopItemView in the scene to stop its text coroutine while the
            // confirm window is open.
            var view = FindObjectOfType<ShopItemView>();
            view.stopTextCoroutine();
        }

        public void reloadCommonView()
        {
            var controller = FindObjectOfType<ShopItemView>();
            controller.DoInitialize();
        }

        //購入検証を呼び出し
        public IEnumerator PaymentConfirm(PaymentProductMaster masterData)
        {
            // Compared against string.Empty below, so a null birthday is not treated as missing.
            string birthday = GameData.Instance.responseHomeFirst.user.birthday;
            // Only Google Play and iOS go through the birthday and age checks; any other platform
            // is treated as OVER_20.
            bool _notDMM = Consts.CurrentPlatformType == PlatformType.ANDROID_GOOGLE || Consts.CurrentPlatformType == PlatformType.IOS;
            if (_notDMM)
            {


                //生年月日が空なら生年月日を登録させる。入力終了したら処理再開
                if (birthday == string.Empty)
                {
                    BirthdayRegistrationWindow registGameObject = Instantiate(birthDayRegistrationWindow).GetComponent<BirthdayRegistrationWindow>();
                    registGameObject.Initialize(null);
                    HeaderManager.SetFrontUI(registGameObject.gameObject);
                    // Waits until the registration window is destroyed, which Unity's null
                    // comparison reports as null. If the birthday is still empty afterwards, the
                    // purchase stops.
                    yield return new WaitUntil(() => registGameObject == null);

                    //それでもデータが登録しきれなかったら処理終了
                    if (GameData.Instance.responseHomeFirst.user.birthday == string.Empty)
                    { yield break; }
                }
            }

            var age = _notDMM ? ShopManager.getCurrentAgeType() : RestrictedAge.OVER_20;

            if (age == RestrictedAge.OVER_20)
            {
                // Runs as its own coroutine, so PaymentConfirm finishes without waiting for the
                // purchase.
                StartCoroutine(TryPurchase(masterData));
            }
            else
            {
                UnderageConfirmWindow underageConfirm = Instantiate(underageConfirmWindow).GetComponent<UnderageConfirmWindow>();
                // The purchase starts only from the underage window's callback.
                underageConfirm.Initialize(() =>
                {
                    StartCoroutine(TryPurchase(masterData));
                });
                HeaderManager.SetFrontUI(underageConfirm.gameObject);

            }
        }

        private IEnumerator TryPurchase(PaymentProductMaster masterData)
        {

                ShopModel shopModel = new ShopModel();

                bool _notDMM = Consts.CurrentPlatformType == PlatformType.ANDROID_GOOGLE || Consts.CurrentPlatformType == PlatformType.IOS;
                // verify
                if (_notDMM)
            {
                // Verification runs only on Google Play and iOS; elsewhere verifyStatus is
                // whatever PaymentCommonData already holds.
                yield return StartCoroutine(shopModel.SendPaymentVerify(masterData.product_id, 1));
            }
                // A verifyStatus of 4 ends the flow with the restriction dialog, and no purchase
                // is attempted.
                var verifyStatus = SingletonObject<PaymentCommonData>.Instance.verifyStatus;

                //トランザクション購入不可なら購入不可の知らせを表示して終了
                if (verifyStatus == 4)
                {
                    CommonDialog.ShowConfirmDialog("制限のため、購入できません。", () =>
                    {
                        // Closing the dialog destroys this row's GameObject.
                        UnityEngine.Object.Destroy(gameObject);
                    });
                    //決済不可の知らせを表示して強制終了

                }
                else
                {
                    //古いコードでは購入確定部分もここのでなく、IAPの中に存在していたが、商品一覧を返すようになったので、ここで呼び出す

                    GameObject waiting = CommonDialog.ShowFixedDialog("しばらくお待ちください。");
                    // Three callbacks handle success, cancel and failure. Each path removes the
                    // waiting dialog; on success, AfterSuccessAction removes it.
                    IAPManager.Purchase(masterData.product_id.ToString(), (a) =>
               {
                   StartCoroutine(AfterSuccessAction(a, masterData, waiting));
               }, () =>
               {
                   Destroy(waiting.gameObject);
                   CommonDialog.ShowConfirmDialog("購入をキャンセルしました。", null); ;
                   Debug.Log("cancelled");
               }, () =>
               {
                   Destroy(waiting.gameObject);
                   CommonDialog.ShowConfirmDialog("購入に失敗しました。", null);
                   Debug.Log("failed");
               });
                }
        }

        public void onCloseAction()
        {
            ShopController controller = FindObjectOfType<ShopController>();
            controller.InitView(VIEWMODE.DIA, SUB_VIEWMODE.NONE);
        }

        public IEnumerator AfterSuccessAction(PurchaseResult receipt, PaymentProductMaster masterData, GameObject waitingDialog)
        {
            if (masterData.group_id != DMM_GROUP_ID)
            {
                // DIA_TOKEN is indexed by item_id - 1, so item_id 1 uses element 0; revenue is the
                // price in JPY.
                AdjustEvent eventInstance = new AdjustEvent(Consts.DIA_TOKEN[masterData.item_id - 1]);
                eventInstance.setRevenue(masterData.price, "JPY");
                Adjust.trackEvent(eventInstance);
            }
            Destroy(waitingDialog.gameObject);
            ShopModel shopModel = new ShopModel();
            // Yielding the enumerator makes the result dialog wait until the receipt commit has
            // finished.
            yield return shopModel.SendPaymentCommit(receipt);
            CommonDialog.ShowConfirmDialog("以下のアイテムを購入しました。\n\n" + masterData.name, () =>
            {
                // Closing the dialog reopens ShopController on the DIA view.
                onCloseAction();
            });

            // Runs right after the dialog opens, not when it closes.
            HeaderManager.controller.UpdateHeader();

            yield return null;

        }
    }
}
