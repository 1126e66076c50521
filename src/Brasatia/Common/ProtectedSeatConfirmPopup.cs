/*
 * Builds a confirmation popup from a Resources prefab, fills in a seat icon and message, and turns
 * its result into a call to the confirm or cancel callback before showing it as a dialog.
 */
using System;
using CalbeTia;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Common
{
    /// <summary>
    /// 神坐の保護解除の確認ポップアップ　対象の神坐アイコンとメッセージを出す
    /// </summary>
    public class ProtectedSeatConfirmPopup : CommonPopup
    {
        private const string PrefabName = "ProtectedSeatConfirmPopup";

        public Text messageText;
        public SeatIcon seatIcon;

        /// <summary>
        /// onConfirm runs on confirm, onCancel on cancel or close; either may be null.
        /// </summary>
        public static ProtectedSeatConfirmPopup ShowDialog(SeatData seat, string message, Action onConfirm, Action onCancel)
        {
            // A missing prefab makes Instantiate fail here, unlike
            // ContactConfirmPopup.CreatePopup, which returns null.
            var popup = Instantiate(Resources.Load<ProtectedSeatConfirmPopup>(PrefabName));
            popup.onResultDestory = true;
            popup.Initialize();
            popup.messageText.text = message;
            popup.seatIcon.Load(seat);
            popup.OnResult.Subscribe(result =>
            {
                if (result == Result.CONFIRM)
                {
                    if (onConfirm != null) onConfirm();
                }
                else if (onCancel != null)
                {
                    onCancel();
                }
            }).AddTo(popup.gameObject);
            CommonDialog.ShowAsDialog(popup.gameObject);
            return popup;
        }
    }
}
