using System;
using CalbeTia.Manager;
using CalbeTia.Object;
using UnityEngine;
using UnityEngine.UI;

namespace CalbeTia
{
	/// <summary>
	/// 共通ダイアログ
	/// Every dialog, and every popup handed to ShowAsDialog, sits under one holder canvas on the
	/// global root canvas, above the header (sorting order 90), and survives scene loads.
	/// </summary>
	public class CommonDialog : MonoBehaviour
	{
		/// <summary>
		/// Resources path of the dialog prefab; FrameworkConfigure sets the game's own.
		/// </summary>
		public static string prefabName = "CommonDialog";

		/// <summary>
		/// The scene the critical error dialog's button goes to.
		/// </summary>
		public static string forwardSceneNameOnCriticalError;

		private const string DialogHolderName = "CommonDialogHolder";
		private const int DialogSortingOrder = 100;
		private const string DefaultErrorMessage = "通信エラーが発生しました。\n時間をおいて再度お試しください。";
		private const string CriticalErrorMessage = "エラーが発生しました。\nタイトル画面に戻ります。";

		private static Transform dialogHolder;
		private static CommonDialog criticalErrorDialog;
		private static bool isCreatingCriticalErrorDialog;

		#region SerializeField
		[SerializeField]
		private UnityEngine.UI.Text titleText;		//! タイトル
		[SerializeField]
		private UnityEngine.UI.Text messageText;	//! 本文
		[SerializeField]
		private Button confirmButton;				//! OKボタン
		[SerializeField]
		private Button closeButton;					//! 閉じるボタン
		#endregion	// SerializeField

		/// <summary>
		/// ダイアログの親. A root canvas of the scene shown: what it holds (the UIs that HeaderManager.SetFrontUI
		/// puts in front too, a battle's result among them) leaves with the scene.
		/// </summary>
		public static Transform DialogHolder
		{
			get
			{
				if (dialogHolder == null)
				{
					var holder = new GameObject(DialogHolderName);
					holder.layer = LayerMask.NameToLayer("UI");
					var canvas = holder.AddComponent<Canvas>();
					canvas.overrideSorting = true;
					canvas.sortingOrder = DialogSortingOrder;
					holder.AddComponent<GraphicRaycaster>();
					var rect = holder.GetComponent<RectTransform>();
					rect.anchorMin = Vector2.zero;
					rect.anchorMax = Vector2.one;
					rect.offsetMin = Vector2.zero;
					rect.offsetMax = Vector2.zero;
					dialogHolder = holder.transform;
				}
				return dialogHolder;
			}
		}

		/// <summary>
		/// 確認ダイアログ（OKのみ）。onConfirm runs on OK, then the dialog is destroyed.
		/// </summary>
		public static GameObject ShowConfirmDialog(string message, Action onConfirm = null)
		{
			var dialog = Create("確認", message);
			dialog.SetButton(dialog.confirmButton, SeId.ID_00001_CONFIRM, onConfirm);
			return dialog.gameObject;
		}

		/// <summary>
		/// ボタンのない表示だけのダイアログ。The caller destroys it.
		/// </summary>
		public static GameObject ShowFixedDialog(string message)
		{
			return Create(string.Empty, message).gameObject;
		}

		/// <summary>
		/// アセットダウンロード確認ダイアログ
		/// </summary>
		public static GameObject ShowAssetDialog(string message, Action onConfirm)
		{
			var dialog = Create("ダウンロード", message);
			dialog.SetButton(dialog.confirmButton, SeId.ID_00001_CONFIRM, onConfirm);
			return dialog.gameObject;
		}

		/// <summary>
		/// 汎用エラーダイアログ
		/// </summary>
		public static GameObject ShowDefaultErrorDialog(string message = null)
		{
			return ShowErrorDialog(string.IsNullOrEmpty(message) ? DefaultErrorMessage : message, null);
		}

		/// <summary>
		/// 致命的エラーダイアログ。Its button goes to forwardSceneNameOnCriticalError. Only one is
		/// shown at a time; further calls while it is open are ignored.
		/// </summary>
		public static GameObject ShowCriticalErrorDialog(string message)
		{
			if (criticalErrorDialog != null)
			{
				return criticalErrorDialog.gameObject;
			}
			// An exception logged while the dialog is being made would ask for it again.
			if (isCreatingCriticalErrorDialog)
			{
				return null;
			}
			isCreatingCriticalErrorDialog = true;
			try
			{
				var dialog = ShowErrorDialog(string.IsNullOrEmpty(message) ? CriticalErrorMessage : message, () =>
				{
					if (!string.IsNullOrEmpty(forwardSceneNameOnCriticalError))
					{
						SceneSystemManager.ChangeScene(forwardSceneNameOnCriticalError);
					}
				});
				criticalErrorDialog = dialog.GetComponent<CommonDialog>();
				return dialog;
			}
			finally
			{
				isCreatingCriticalErrorDialog = false;
			}
		}

		/// <summary>
		/// 任意のUIをダイアログとして表示する。Returns its index among the holder's children.
		/// </summary>
		public static int ShowAsDialog(Transform ui)
		{
			ui.SetParent(DialogHolder, false);
			ui.SetAsLastSibling();
			return ui.GetSiblingIndex();
		}

		public static int ShowAsDialog(GameObject ui)
		{
			return ShowAsDialog(ui.transform);
		}

		/// <summary>
		/// 全ダイアログの削除
		/// </summary>
		public static void ClearAllDialog()
		{
			foreach (Transform child in DialogHolder)
			{
				Destroy(child.gameObject);
			}
			criticalErrorDialog = null;
		}

		/// <summary>
		/// 本文の変更
		/// </summary>
		public void SetText(string text)
		{
			messageText.text = text;
		}

		private static GameObject ShowErrorDialog(string message, Action onConfirm)
		{
			var dialog = Create("エラー", message);
			dialog.SetButton(dialog.confirmButton, SeId.ID_00001_CONFIRM, onConfirm);
			return dialog.gameObject;
		}

		/// <summary>
		/// Both buttons start hidden; each Show* turns on the ones it wires.
		/// </summary>
		private static CommonDialog Create(string title, string message)
		{
			var dialog = Instantiate(Resources.Load<CommonDialog>(prefabName), DialogHolder);
			dialog.titleText.text = title;
			dialog.messageText.text = message;
			dialog.confirmButton.gameObject.SetActive(false);
			dialog.closeButton.gameObject.SetActive(false);
			Debug.Log("CommonDialog: " + message);
			return dialog;
		}

		private void SetButton(Button button, SeId se, Action onClick)
		{
			button.gameObject.SetActive(true);
			button.onClick.AddListener(() =>
			{
				SoundConfigure.Play(se);
				// The callback runs before the dialog goes, as in CommonYesNoDialog.
				onClick?.Invoke();
				Destroy(gameObject);
			});
		}
	}
}
