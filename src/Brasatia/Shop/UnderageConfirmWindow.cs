/*
 * Asks the player to confirm a purchase under an age-based cap, showing the cap from ShopConsts
 * for the current age type. Close and cancel destroy the window. Decision runs the caller's
 * callback and then destroys the window.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Brasatia.Shop
{
    /// <summary>
    /// 購入制限確認モーダル
    /// </summary>
    public class UnderageConfirmWindow : MonoBehaviour
    {
        public Button closeXButton;
        public Button cancelButton;
        public Button decisionButton;
        public Text purchaseAmountText;

        /// <summary>
        /// Not serialized, so only values set from code are held.
        /// </summary>
        [System.NonSerialized]
        public string product_id;
        [System.NonSerialized]
        public int num;

        public ShopModel model;

        public void Initialize(UnityAction callback)
        {
            //バツボタン
            closeXButton.onClick.AddListener(() => { Destroy(gameObject); });
            //いいえボタン
            cancelButton.onClick.AddListener(() => { Destroy(gameObject); });
            //ダイアログ内決定ボタン
            decisionButton.onClick.AddListener(() => { verifyPayment(callback); });

            RestrictedAge age_type = ShopManager.getCurrentAgeType();
            int amount = ShopConsts.maxAmounts[age_type];
            // Example: 20000 is shown as 20,000, and OVER_20 shows -1.
            purchaseAmountText.text = string.Format("{0:#,0}", amount);
        }

        public void verifyPayment(UnityAction callback)
        {
            // The callback runs before Destroy is requested, while this window still exists.
            callback();
            Destroy(gameObject);
        }
    }
}
