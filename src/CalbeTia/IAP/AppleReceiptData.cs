/*
 * Serializable holder for a receipt's Store, TransactionID and Payload strings.
 */
using System;
using UnityEngine;

namespace CalbeTia.IAP
{
    [Serializable]
    public class AppleReceiptData
    {
        public string Store;
        public string TransactionID;
        public string Payload;
    }
}
