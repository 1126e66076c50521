/*
 * Popup holding the Text fields that the profile tutorial fills with the entered name, month and
 * day.
 */
using Brasatia.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Tutorial
{
    public class TutorialProfileConfirmPopup : CommonPopup
    {
        public Text userName;
        public Text month;
        public Text day;

        protected override void Close()
        {
            base.Close();
        }
    }
}
