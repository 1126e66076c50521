/*
 * Lets the user type a birth date as eight digits (year, month, day) and passes it on to a
 * confirmation window. Initialize must run once after the window is created. It fills the field
 * from an optional date string and wires the buttons: cancel and close destroy the window, and
 * register calls ShowConfirmWindow. ShowConfirmWindow creates the confirm window only when the
 * field parses.
 */
using UnityEngine;
using UnityEngine.UI;
using CalbeTia;
using CalbeTia.Manager;
using System;


namespace Brasatia.Shop
{
	public class BirthdayRegistrationWindow : MonoBehaviour
	{
		public const string BIRTHDAY_FORMAT = "yyyyMMdd";

		// 「あだる」をタップした際、警告文を表示するボタン
		public Button cautionButton;

		// 生年月日入力画面を閉じるボタン
		public Button closeButton;

		// キャンセルボタン
		public Button cancelButton;

		// 登録ボタン
		public Button registButton;

		// 生年月日の入力フィールド
		public InputField birthdayField;

		public GameObject confirmWindow;


		/// <summary>
		/// 初期化処理。
		/// </summary>
		/// <param name="dayText"></param>
		public void Initialize(string dayText = null)
		{
			cautionButton.onClick.AddListener(() =>
			{
			});

			// 生年月日を設定
			if (dayText != null)
			{
				// A string that is not a real yyyyMMdd date, such as a day past the end of its
				// month, throws FormatException here with no catch. Callers must pass a valid date
				// or null.
				DateTime datetime = DateTime.ParseExact(dayText, BIRTHDAY_FORMAT, null);
				birthdayField.text = datetime.ToString(BIRTHDAY_FORMAT);
			}

			// キャンセルボタンを押したら閉じる
			cancelButton.onClick.AddListener(() =>
			{
				this.BeforeCloseAction();
				Destroy(this.gameObject);
			});

			// 戻るボタンを押したら閉じる
			closeButton.onClick.AddListener(() =>
			{
				this.BeforeCloseAction();
				Destroy(this.gameObject);
			});

			// 生年月日を登録。
			registButton.onClick.AddListener(() =>
			{
				this.ShowConfirmWindow();
			});
		}

		/// <summary>
		/// 閉じる前処理。
		/// </summary>
		private void BeforeCloseAction()
		{
		}

		/// <summary>
		/// 確認ウインドウを表示する。
		/// </summary>
		public void ShowConfirmWindow()
		{
			DateTime birthday;
			try
			{
				// An entry with fewer than eight digits, or with month 13, lands in the catch
				// below. The dialog is shown and the method returns before any confirm window
				// exists.
				birthday = DateTime.ParseExact(birthdayField.text, "yyyyMMdd", null);
			}
			catch (FormatException e)
			{
				CommonDialog.ShowConfirmDialog("正しい生年月日を入力してください", null);
				return;
			}
			string text = String.Format("{0:D4}/{1:D2}/{2:D2}", birthday.Year, birthday.Month, birthday.Day);

			// 生年月日確認ウインドウを表示する。
			var window = Instantiate(confirmWindow).GetComponent<BirthdayConfirmWindow>();
			// The confirm window gets the field text as typed, and that text has already passed
			// the parse above.
			window.Initialize(birthdayField.text);
			HeaderManager.SetFrontUI(window.gameObject);
		}
	}
}
