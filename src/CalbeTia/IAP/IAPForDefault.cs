/*
 * Wraps Unity IAP. SetupStoreData registers products and starts UnityPurchasing, whose
 * OnInitialized callback stores the controller and extensions that later calls check. Payment
 * stores the caller's callbacks in shared fields and then starts a purchase. The store answers
 * later through ProcessPurchase or OnPurchaseFailed, which call whichever callbacks were stored
 * last. ProcessPurchase validates the receipt and turns a Google Play receipt into a base64 JSON
 * receipt plus a signature for the success callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using CalbeTia.Object;

namespace CalbeTia.IAP
{
    public class IAPForDefault : IAPBase, IStoreListener
    {
        /// <summary>
        /// Both are set only in OnInitialized, and IsInitialized needs both to be non-null.
        /// </summary>
        IStoreController controller = null;
        IExtensionProvider extensions = null;

        /// <summary>
        /// They start as no-ops, so store callbacks that arrive before any Purchase, such as
        /// OnInitializeFailed, do nothing; Purchase replaces them.
        /// </summary>
        Action<PurchaseResult> onSuccess = _ => { };
        Action<string> onFailure = _ => { };

        public override void GetProductsInfo(Action<string> onSuccess, Action onCancelled, Action onFailed)
        {
            onSuccess("not implemented");
        }

        /// <summary>
        /// Logs the failure reason, then adapts Purchase's string failure callback to the
        /// parameterless onFailed; onCancelled is never called.
        /// </summary>
        public override void Payment(string itemId, Action<PurchaseResult> onSuccess, Action onCancelled, Action onFailed)
        {
            Purchase(itemId, a => onSuccess(a), a => {
                Debug.LogErrorFormat("purchase failed:{0}", a);
                onFailed();
            });
        }

        #region IStoreListener
        public bool IsInitialized()
        {
            return this.controller != null && this.extensions != null;
        }

        public static bool isConnection()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }

        /// <summary>
        /// 購入処理
        /// </summary>
        /// <param name="targetId">プロダクトID</param>
        /// <returns></returns>
        public void Purchase(string targetId, Action<PurchaseResult> onSuccessCallback, Action<string> onFailureCallback)
        {
            // The callbacks are stored before the checks so the early failures below and the later
            // store answers all reach this caller; a second Purchase before the first completes
            // replaces them.
            this.onSuccess = onSuccessCallback;
            this.onFailure = onFailureCallback;

            // 購入処理の初期化
            if (!IsInitialized())
            {
                Debug.unityLogger.Log("Iap.Buy:Not initialized.");
                this.onFailure("Not initialized.");
                return;
            }

            // 引数で指定された製品を取得
            string actualProductId = targetId;
            // The ID is used exactly as given; the prefix only appears in the log.
            Debug.Log($"Purchase: targetId={targetId} prefix={SingletonMonoBehaviour<IAPManager>.Instance.itemIdPrefix} actualProductId={actualProductId}");
            
            // WithID gives null for an ID not registered in Initialize, and the next check turns
            // that into an "Invalid product." failure.
            Product product = this.controller.products.WithID(actualProductId);

            // 購入するアイテムが有効かどうかのチェック
            if (product == null || !product.availableToPurchase)
            {
                Debug.unityLogger.Log("Iap.Buy:Invalid product");
                this.onFailure("Invalid product.");
                return;
            }
            Debug.unityLogger.Log("Iap.Buy:Purchasing.");
            // Only starts the purchase; the outcome arrives later through ProcessPurchase or
            // OnPurchaseFailed.
            this.controller.InitiatePurchase(product);
        }

        public override void SetupStoreData(List<IAPItemInfo> storeData)
        {
            // 購入処理の初期化
            Initialize(storeData);
        }

        /// <summary>
        /// 購入処理の初期化
        /// </summary>
        public void Initialize(List<IAPItemInfo> storeData)
        {
            // Once the controller is set, later calls return here, so products passed afterwards
            // are not added.
            if (IsInitialized())
            {
                return;
            }

            // ネット接続が無い場合は初期化処理を行わない
            if (!isConnection())
            {
                //機能を利用できないエラー
                throw new UnityException("Network Error.");
            }

            //課金モジュールの準備
            var module = StandardPurchasingModule.Instance();
            // The builder next receives the Google Play public key chosen by
            // FrameworkConfigure.isReleaseEnvironment.
            var builder = ConfigurationBuilder.Instance(module);

            //GooglePlayストア:Android
            builder.Configure<IGooglePlayConfiguration>().SetPublicKey(FrameworkConfigure.GOOGLEPLAY_IAP_PUBLIC_KEY());

            //製品の追加
            foreach (var data in storeData)
            {
                // Each product is registered under actualId, which is the plain id.
                builder.AddProduct(data.actualId, data.type);
            }

            //初期化処理
            UnityPurchasing.Initialize(this, builder);
        }

        // Unity IAP IStoreListener
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.unityLogger.Log("Iap.OnInitialized");
            this.controller = controller;
            this.extensions = extensions;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.unityLogger.Log("Iap.OnInitializeFailed:" + error);
            // Reports through whatever failure callback is stored; before any Purchase, that is
            // the initial no-op.
            onFailure("Initialize failed.");
        }

        /// <summary>
        /// 購入成功時の処理
        /// </summary>
        /// <param name="e">課金の結果情報</param>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            Debug.unityLogger.Log("Iap.ProcessPurchase:" + e.purchasedProduct);
            // receiptData stays empty unless a Google Play receipt is read below.
            var receiptData = new PurchaseResult();

            //レシート情報を取得
            Product pc = e.purchasedProduct;

            // レシート情報からストアの決済情報を有効かどうか判定する
            var isValidate = true;

            // Starts with the development tangle data and switches to the release data in release
            // mode.
            var validator = new UnityEngine.Purchasing.Security.CrossPlatformValidator(
                    UnityEngine.Purchasing.Security.GooglePlayTangleDev.Data(),
                    UnityEngine.Purchasing.Security.AppleTangleDev.Data(),
                    Application.identifier);
            if (FrameworkConfigure.isReleaseEnvironment)
            {
                validator = new UnityEngine.Purchasing.Security.CrossPlatformValidator(
                    UnityEngine.Purchasing.Security.GooglePlayTangle.Data(),
                    UnityEngine.Purchasing.Security.AppleTangle.Data(),
                    Application.identifier);
            }
            // Validate throws IAPSecurityException on a bad receipt, which is caught below as a
            // failure; any receipt that is not a GooglePlayReceipt marks the purchase invalid and
            // ends the loop.
            try
            {
                // On Google Play, result has a single product ID.
                // On Apple stores, receipts contain multiple products.
                var result = validator.Validate(pc.receipt);
                // For informational purposes, we list the receipt(s)
                Debug.Log("Receipt is valid. Contents:" + result);
                foreach (UnityEngine.Purchasing.Security.IPurchaseReceipt productReceipt in result)
                {
                    Debug.Log("productId:" + productReceipt.productID);
                    Debug.Log("purchaseDate:" + productReceipt.purchaseDate);
                    Debug.Log("transactionId:" + productReceipt.transactionID);

                    UnityEngine.Purchasing.Security.GooglePlayReceipt google = productReceipt as UnityEngine.Purchasing.Security.GooglePlayReceipt;

                    if (null != google)
                    {
                        Debug.Log(google.transactionID);
                        Debug.Log(google.purchaseState);
                        Debug.Log(google.purchaseToken);
                        Debug.Log("receipt_data:" + pc.receipt);
                        // The store receipt is JSON whose Payload is itself a JSON string, so it
                        // is parsed twice: first into GooglePlayReceiptData, then Payload into
                        // json and signature.
                        var receipt_google = JsonUtility.FromJson<GooglePlayReceiptData>(pc.receipt);
                        var play_payload = JsonUtility.FromJson<GooglePlayReceiptPayload>(receipt_google.Payload);

                        Debug.Log("json:" + play_payload.json);
                        Debug.Log("signature:" + play_payload.signature);
                        
                        // The inner json is encoded as UTF-8 without a byte order mark and then as
                        // base64, so "{}" becomes "e30=".
                        receiptData.receipt = Convert.ToBase64String(new System.Text.UTF8Encoding(false).GetBytes(play_payload.json));
                        receiptData.signature = play_payload.signature;
                    }
                    else
                    {
                        isValidate = false;
                        break;
                    }
                }
            }
            catch (UnityEngine.Purchasing.Security.IAPSecurityException exception)
            {
                Debug.Log("Invalid Receipt. message:" + exception.Message);
                isValidate = false;
            }

            // レシート検証結果から処理の成功、失敗の判定
            if (isValidate)
            {
                onSuccess(receiptData);
            }
            else
            {
                onFailure("Receipt verification failed.");
            }

            // Complete is returned whether validation passed or not, so the store treats the
            // transaction as finished either way.
            return PurchaseProcessingResult.Complete;
        }

        // iosでは購入成功して認可するまで何回もOnPurchaseFailedが呼ばれてしまう
        public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
        {
            Debug.unityLogger.Log("Iap.OnPurchaseFailed:" + i + " " + p);
            onFailure("Purchase failed. reason=" + p);
        }
        #endregion IStoreListener
        #region ShowUIrelated
        /// <summary>
        /// Returns localized prices in the controller's product order, or an empty list before
        /// initialization.
        /// </summary>
        public List<string> getPriceTexts()
        {
            List<string> prices = new List<string>();
            if (!IsInitialized()) return prices;
            var products = controller.products.all;
            for (int i = 0; i < products.Length; i++)
            {
                prices.Add(products[i].metadata.localizedPriceString);
            }
            return prices;
        }
        #endregion
    }
}
