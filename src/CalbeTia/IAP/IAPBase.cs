/*
 * Abstract store with setup, product lookup and payment, all reporting through callbacks;
 * IAPForDefault and IAPForStub implement it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace CalbeTia.IAP
{
    public abstract class IAPBase
    {
        public abstract void SetupStoreData(List<IAPItemInfo> storeData);
        public abstract void GetProductsInfo(Action<string> onSuccess, Action onCancelled, Action onFailed);
        public abstract void Payment(string itemId, Action<PurchaseResult> onSuccess, Action onCancelled, Action onFailed);
    }
}
