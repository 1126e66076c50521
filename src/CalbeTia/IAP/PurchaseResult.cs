/*
 * Receipt data handed to payment success callbacks.
 */
namespace CalbeTia.IAP
{
    public class PurchaseResult
    {
        /// <summary>
        /// Base64 of the Google Play receipt's inner JSON.
        /// </summary>
        public string receipt;
        public string signature;
    }
}
