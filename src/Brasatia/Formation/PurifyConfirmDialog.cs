/*
 * Confirmation popup for purification: a common popup plus the message text that the controller
 * fills in before it is used.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using CalbeTia;
using CalbeTia.MVC;
using Brasatia.Common;

namespace Brasatia.Formation
{
    /// <summary>
    /// 清心確認ダイアログを管理する
    /// </summary>
    public class PurifyConfirmDialog : CommonPopup
    {
        public Text descriptionText;
    }
}
