/*
 * Holds one mail's MailBoxData plus public text and button references for its row; Start and
 * Update are empty, so the component runs no logic of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.MailBox
{
    public class MailBoxItem : MonoBehaviour
    {
        /// <summary>
        /// メールのデータ
        /// </summary>
        public MailBoxData mailData;

        public Text dateTimeText;

        public Text limitDayCountText;

        public Button receiveButton;

        public Text itemName;

        public Text itemNum;

        public Text reasonText;

        private void Start()
        {
            
        }

        private void Update()
        {
            
        }
    }
}
