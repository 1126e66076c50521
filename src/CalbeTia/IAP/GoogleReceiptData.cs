/*
 * JsonUtility shapes for a Google Play receipt and its Payload, parsed in turn by IAPForDefault.
 */
using System;
using UnityEngine;

namespace CalbeTia.IAP
{
    [Serializable]
    public class GooglePlayReceiptData
    {
        public string Store;
        public string TransactionID;
        public string Payload;
    }

    [Serializable]
    public class GooglePlayReceiptPayload
    {
        public string json;
        public string signature;
    }
}
