/*
 * Shows a yes/no prompt. The static entry point instantiates the dialog prefab under the shared
 * dialog holder and sets its text. Each button then plays a sound, runs its callback and destroys
 * the dialog.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace CalbeTia {
	public class CommonYesNoDialog : MonoBehaviour {

		public static	string	prefabName = "CommonYesNoDialog";

		#region SerializeField
		[SerializeField]
		private UnityEngine.UI.Text	dialogText;	//! ダイアログ
		[SerializeField]
		private Button	yesButton;	//! Yesボタン
		[SerializeField]
		private Button	noButton;	//! Noボタン
		#endregion	// SerializeField

		//! Yes/No選択ダイアログ表示
		public static void ShowYesNoDialog(string text, Action onYes, Action onNo = null) {
			// The prefab is looked up by prefabName in a Resources folder on every call.
			var resourceObj = Resources.Load<CommonYesNoDialog>(prefabName);
			var dialog = UnityEngine.Object.Instantiate(resourceObj, CommonDialog.DialogHolder);
			var dialogCanvas = dialog.GetComponent<Canvas>();
			dialogCanvas.overrideSorting = true;
			dialog.GetComponent<Canvas>().worldCamera = Camera.main;
			dialog.dialogText.text = text;
            //yesボタン
            dialog.yesButton.OnClickAsObservable().Subscribe(_ => {
                SoundConfigure.playConfirmSe();
                // onYes is invoked without a null check, so callers must pass one; onNo is
                // optional.
                onYes();
				Destroy(dialog.gameObject);
			});
            //noボタン
            dialog.noButton.OnClickAsObservable().Subscribe(_ => {
                SoundConfigure.playCancelSe();
                onNo?.Invoke();
				Destroy(dialog.gameObject);
			});
		}
	}
}
