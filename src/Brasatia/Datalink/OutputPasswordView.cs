/*
 * Popup that shows a user ID with a copy button and asks for a password twice. The output button
 * is enabled only while both entries have at least six characters and are identical, and pressing
 * it emits Result.CONFIRM.
 */
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.MVC;
using Brasatia.Common;
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Brasatia.Datalink
{
	public class OutputPasswordView : CommonPopup
	{
		public Text id;
		public GameObject charShortage;
		public GameObject illegalPassword;
		public InputField password1;
		public InputField password2;

		public Button copyButton;
		public Button outputButton;
		public Button backButton;

		public GameObject datalinkBase;

		public GameObject modelChangeBase;

		private OutputPasswordView()
		{
			// Set in the constructor so the flag already holds before Initialize runs.
			onResultDestory = true;
		}

		public override void Initialize()
		{
			base.Initialize();
			copyButton.SetPlaySE(SeId.ID_00003_SELECT);
			copyButton.onClick.AsObservable().Subscribe(_ => CopyUserID());

			password1.asteriskChar = char.Parse("●");
			password2.asteriskChar = char.Parse("●");
			password1.onValueChanged.AsObservable().Subscribe(_ => ChangePassword()).AddTo(this);
			password2.onValueChanged.AsObservable().Subscribe(_ => ChangePassword()).AddTo(this);

			outputButton.SetPlaySE(SeId.ID_00001_CONFIRM);
			outputButton.onClick.AsObservable().Subscribe(_ => OnNext(Result.CONFIRM)).AddTo(this);
			backButton.SetPlaySE(CalbeTia.SeId.ID_00002_CANCEL);
			// Run once so the buttons and notices match the starting field contents; output stays
			// disabled while both fields are shorter than six characters.
			ChangePassword();
		}

		private void ChangePassword()
		{
			// 6文字以上でないとき
			if (password1.text.Length < 6 || password2.text.Length < 6)
			{
				outputButton.interactable = false;
				charShortage.SetActive(true);
				illegalPassword.SetActive(false);
				return;
			}
			else
			{
				charShortage.SetActive(false);
			}
			// 2つのパスワードが違うとき
			if (password1.text != password2.text)
			{
				outputButton.interactable = false;
				illegalPassword.SetActive(true);
			}
			else
			{
				outputButton.interactable = true;
				illegalPassword.SetActive(false);
			}
		}

		private void CopyUserID()
		{
			string value = id.text;
			UniClipboard.Clipboard.Text = value;
		}
	}
}
