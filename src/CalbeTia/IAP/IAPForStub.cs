/*
 * Store that performs no purchase and logs each call. GetProductsInfo reports a fixed string,
 * Payment reports success with a null result, and SetupStoreData only logs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CalbeTia.IAP
{
    public class IAPForStub : IAPBase
    {
        public override void GetProductsInfo(Action<string> onSuccess, Action onCancelled, Action onFailed)
        {
            Debug.Log("GetProductsInfo");
            onSuccess?.Invoke("GetProductsInfo");
        }

        public override void Payment(string itemId, Action<PurchaseResult> onSuccess, Action onCancelled, Action onFailed)
        {
            Debug.Log($"Payment:{itemId}");
            onSuccess?.Invoke(null);
        }

        public override void SetupStoreData(List<IAPItemInfo> storeData)
        {
            Debug.Log($"SetupStoreData");
        }
    }
}
