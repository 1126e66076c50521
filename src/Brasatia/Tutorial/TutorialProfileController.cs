/*
 * Runs the profile step of the tutorial. The player enters a name and a birthday month and day;
 * these are checked locally, shown in a confirmation popup and, once confirmed, sent to the server
 * with the PROFILE flag. Initialize must run first, since it installs the input filter, creates
 * OnComplete and hooks the confirm button. On a successful reply, the name and birthday are copied
 * into the cached home data and OnComplete emits 0; the error statuses shown here each open a
 * dialog.
 */
using System;
using System.Collections;
using Brasatia.Protocol.Tutorial.Profile;
using CalbeTia;
using CalbeTia.CommunicationProtocol;
using CalbeTia.Object;
using Brasatia.Common;
using UnityEngine;
using UnityEngine.UI;
using UnityWebGLNativeInputField;
using UniRx;
using CalbeTia.Manager;

namespace Brasatia.Tutorial
{
    public class TutorialProfileController : MonoBehaviour
    {
        public GameObject root;

        public TutorialProfileConfirmPopup signUpConfirmPopup;

        public WebGLNativeInputField userName;
        public InputField month;
        public InputField day;

        public Button confrimButton;

        /// <summary>
        /// Fixed year used only to check and store the month and day. 2000 is a leap year, so
        /// February 29 passes validation.
        /// </summary>
        private int VIEW_BIRTH_YEAR = 2000;
        private const string ErrorMessageEmptyName = "名前を入力してください。";
        private const string ErrorMessageNgWord = "名前に使用できない文言が含まれています。";
        private const string ErrorMessageInvalidDate = "誕生日の内容が正しくありません。";

        public Subject<int> OnComplete { get; private set; }

        public IEnumerator Initialize()
        {
            userName.onValidateInput = ValidateInput;
            OnComplete = new Subject<int>();

            confrimButton.OnClickAsObservable().Subscribe(_ => TryCreateSignUpConfirmPopup()).AddTo(this);
            yield return null;
        }

        private void TryCreateSignUpConfirmPopup()
        {
            if (Validate() == false)
                return;

            TutorialProfileConfirmPopup popup = SetPopup(signUpConfirmPopup).GetComponent<TutorialProfileConfirmPopup>();
            popup.userName.text = userName.text;
            popup.month.text = month.text;
            popup.day.text = day.text;
            // Only a CONFIRM result sends the request. Input is blocked here and released in
            // ResponceTutorialProfile.
            popup.OnResult.Where(result => result == CommonPopup.Result.CONFIRM).Subscribe(_ =>
            {
                SceneSystemManager.SetInputBlocking(true);
                Protocol_TutorialProfile.Send(new RequestTutorialProfile()
                {
                    name = userName.text,
                    month = int.Parse(month.text),
                    day = int.Parse(day.text),
                    flag = (int)Consts.TutorialProgress.PROFILE,
                }, ResponceTutorialProfile);

            });
        }

        public char ValidateInput(string text, int charaIndex, char addedChar)
        {
            // Any surrogate half, such as either half of an emoji, is replaced with '\0' instead
            // of being returned as typed.
            if (char.IsSurrogate(addedChar))
            {
                addedChar = '\0';
            }
            return addedChar;
        }

        #region Validate
        /// <summary>
        /// Checks run in this order: month, day, full date, name. The first failure shows its
        /// dialog and stops. The date is built as "2000/month/day" and parsed, so 2/30 fails and
        /// 2/29 passes.
        /// </summary>
        private bool Validate()
        {
            if (string.IsNullOrEmpty(month.text))
            {
                CommonDialog.ShowConfirmDialog(ErrorMessageInvalidDate);
                return false;
            }

            if (string.IsNullOrEmpty(day.text))
            {
                CommonDialog.ShowConfirmDialog(ErrorMessageInvalidDate);
                return false;
            }

            string birthday = VIEW_BIRTH_YEAR + "/" + month.text + "/" + day.text;

            try
            {
                DateTime.Parse(birthday);
            }
            catch
            {
                CommonDialog.ShowConfirmDialog(ErrorMessageInvalidDate);
                return false;
            }

            if (string.IsNullOrEmpty(userName.text))
            {
                CommonDialog.ShowConfirmDialog(ErrorMessageEmptyName);
                return false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Makes a copy of the popup prefab, puts it in the front UI layer and initializes it. Both
        /// offsets are then zeroed so its rect matches its anchors exactly.
        /// </summary>
        private CommonPopup SetPopup(CommonPopup obj)
        {
            CommonPopup popup = Instantiate(obj);
            HeaderManager
                .SetFrontUI(popup.gameObject);
            popup.Initialize();
            RectTransform rt = popup.GetComponent<RectTransform>();
            Vector2 zero = Vector2.zero;
            popup.GetComponent<RectTransform>().offsetMin = zero;
            rt.offsetMax = zero;
            return popup;
        }

        private void ResponceTutorialProfile(ResponseCommon<ResponseTutorialProfile> res)
        {
            if (res.IsSuccess)
            {//成功時
                SingletonObject<GameData>.Instance.responseHomeFirst.user.name = userName.text;
                // The birthday is stored as a DateTime string using the fixed year 2000.
                SingletonObject<GameData>.Instance.responseHomeFirst.user.game_birthday = new DateTime(VIEW_BIRTH_YEAR, int.Parse(month.text), int.Parse(day.text)).ToString();
                OnComplete.OnNext(0);
            }
            else if (res.status == 1005)
            {//エラー名前が空白
                CommonDialog.ShowConfirmDialog(ErrorMessageEmptyName);
            }
            else if (res.status == 1003)
            {//エラー名前がNGワード
                CommonDialog.ShowConfirmDialog(ErrorMessageNgWord);
            }
            else if (res.status == 1004)
            {//エラー誕生日が不正
                CommonDialog.ShowConfirmDialog(ErrorMessageInvalidDate);
            }

            // Input blocking is released on every reply, including statuses that show no dialog.
            SceneSystemManager.SetInputBlocking(false);
        }

    }
}
