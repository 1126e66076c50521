/*
 * Product entry passed to IAPBase.SetupStoreData; IAPForDefault registers each entry under
 * actualId with its type.
 */
using UnityEngine.Purchasing;

namespace CalbeTia.IAP
{
    // ※※※ シリアライズして info.json にも保存するため、クラス名やメンバ名の変更は無しで ※※※
    public class IAPItemInfo
    {
        public ProductType type;
        public string title;
        public string description;
        public string id;
        public int quantity;
        public int price;
        /// <summary>
        /// Returns id unchanged, so the store product ID equals id.
        /// </summary>
        public string actualId
        {
            get
            {
                return id;
            }
        }
    }
}
