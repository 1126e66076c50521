/*
 * Holds the controls of an item-use confirmation popup: close, cancel and decision buttons, a
 * message text, and the item's icon, name, description and counts before and after use. SetData
 * has an empty body, so nothing here fills these fields or subscribes to the buttons.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Brasatia.Quest
{
    public class UseItemComfirmPopup : MonoBehaviour
    {
        #region

        //閉じるボタン
        [SerializeField]
        public Button closeButton;


        //キャンセルボタン
        [SerializeField]
        public Button cancelButton;

        //決定ボタン
        [SerializeField]
        public Button decisionButton;

        /// <summary>
        /// 使用に関するテキスト
        /// </summary>
        [SerializeField]
        public Text useItemComfirmText;

        /// <summary>
        /// アイテムアイコン
        /// </summary>
        [SerializeField]
        public Image itemIconImage;

        /// <summary>
        /// アイテム名
        /// </summary>
        [SerializeField]
        public Text itemName;

        /// <summary>
        /// アイテム説明
        /// </summary>
        [SerializeField]
        public Text itemDescription;

        /// <summary>
        /// アイテム使用前個数
        /// </summary>
        [SerializeField]
        public Text itemPrevNumText;

        /// <summary>
        /// アイテム使用後個数
        /// </summary>
        [SerializeField]
        public Text itemAfterNumText;

        #endregion


        /// <summary>
        /// Takes no arguments and changes nothing when called.
        /// </summary>
        public void SetData()
        {
        }











    }
}
