/*
 * Drives the profile's top panel: Initialize loads the partner portrait and wires the buttons, and
 * SetUp fills the texts from the shared GameData home response and the model's profile response.
 * Name and introduction edits each create a popup, send the text through the model on confirm and
 * handle the server reply in a callback. The birthday toggle sends the flipped flag and reruns
 * SetUp when it returns. The name reply is written into GameData and the header before SetUp runs,
 * so the panel shows the new name. Each subscription is disposed along with this component or with
 * the popup it belongs to.
 */
using System;
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.Object;
using Brasatia;
using Brasatia.Common;
using Brasatia.Profile;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Brasatia.Profile
{
    public class TopInfoController : MonoBehaviour
    {
        /// <summary>
        /// Dialog texts shown when the server flags the submitted name or self-introduction as
        /// containing an NG word.
        /// </summary>
        private const string ErrorNameNgWord = "名前に使用できない文言が含まれています。";
        private const string ErrorIntroductionNgWord = "一言コメントに使用できない文言が含まれています。";

        public ProfileModel model;
        public TopInfoView view;

        /// <summary>
        /// Each call adds a new set of click subscriptions, so a handler fires once for every call
        /// made; all of them are disposed when this component is destroyed.
        /// </summary>
        public void Initialize()
        {
            view.portraitImage.Id = SingletonObject<GameData>.Instance.responseHomeFirst.user.partner_id;
            view.portraitImage.Load();
            
            view.displayBirthdayButton.onClick.AsObservable().Subscribe(_ => BirthdayDisplayChange())
                .AddTo(this);
            view.editIntrodutionButton.onClick.AsObservable().Subscribe(_ => EditIntoroduction()).AddTo(this);
            // Tapping the self-introduction text itself, through a Button on the same object,
            // opens the same editor as the edit button.
            view.selfIntroduction.GetComponent<Button>().onClick.AsObservable()
                .Subscribe(_ => EditIntoroduction())
                .AddTo(this);
            view.editNameButton.onClick.AsObservable().Subscribe(_ => EditName()).AddTo(this);
            view.copyButton.onClick.AsObservable().Subscribe(_ => CopyUserID()).AddTo(this);
            
        }

        /// <summary>
        /// Creates a fresh popup on each tap and keeps it in the view, so the result and completion
        /// handlers reach the live instance through view.playerNameChangePopup.
        /// </summary>
        private void EditName()
        {
            view.playerNameChangePopup = Instantiate(view.playerNameChangePopupPref);
            view.playerNameChangePopup.Initialize();
            // Caps the name at 10 characters and passes each typed character through
            // ValidateInput; the field starts with the current name from GameData.
            view.playerNameChangePopup.inputField.characterLimit = 10;
            view.playerNameChangePopup.inputField.onValidateInput = ValidateInput;
            view.playerNameChangePopup.inputField.text = SingletonObject<GameData>.Instance.responseHomeFirst.user.name;
            HeaderManager.SetFrontUI(view.playerNameChangePopup.gameObject.transform);
            // The subscription is tied to the popup's GameObject, so it is disposed when the popup
            // is destroyed.
            view.playerNameChangePopup.OnResult.Subscribe(result => ResultPartyNameChangePopup(result))
                .AddTo(view.playerNameChangePopup.gameObject);
        }


        /// <summary>
        /// Unity's InputField drops a character when the validator returns '\0', so any UTF-16
        /// surrogate half, as in most emoji, is refused while every other character passes
        /// unchanged.
        /// </summary>
        public char ValidateInput(string text, int charaIndex, char addedChar)
        {
            if (char.IsSurrogate(addedChar))
            {
                addedChar = '\0'; // 16 ビットで表現できる文字セットに存在しない文字は入力不可とします
            }

            return addedChar;
        }

        private void ResultPartyNameChangePopup(string result)
        {
            // Confirm sends the field's current text; any other result closes the popup without
            // sending a request.
            if (result == CommonPopup.Result.CONFIRM)
            {
                model.SendUsernameProtocol(view.playerNameChangePopup.inputField.text, CompletePartyNameChange);
            }
            else
            {
                Destroy(view.playerNameChangePopup.gameObject);
            }
        }

        /// <summary>
        /// Runs for both outcomes: the stored name and the header text are overwritten from the
        /// response name either way, and SetUp then redraws the panel.
        /// </summary>
        private void CompletePartyNameChange(CalbeTia.CommunicationProtocol.ResponseCommon<Protocol.Profile.Name.ResponseProfileName> res)
        {
            // On an NG word the popup stays open, so the name can be corrected, and a dialog is shown.
            if (Convert.ToBoolean(res.data.result.is_ngword))
            {
                CommonDialog.ShowConfirmDialog(ErrorNameNgWord);
            }
            else
            {
                Destroy(view.playerNameChangePopup.gameObject);
                // Only the onResultDestory flag is set on the completion popup; no result handler
                // is attached to it here.
                view.PlayerNameChangeCompletePopup = Instantiate(view.PlayerNameChangeCompletePopupPref);
                view.PlayerNameChangeCompletePopup.Initialize();
                view.PlayerNameChangeCompletePopup.onResultDestory = true;
                HeaderManager.SetFrontUI(view.PlayerNameChangeCompletePopup.gameObject.transform);
            }

            SingletonObject<GameData>.Instance.responseHomeFirst.user.name =
                res.data.result.name;
            HeaderManager.controller.headerView.textUserName.text =
                SingletonObject<GameData>.Instance.responseHomeFirst.user.name;
            SetUp();
        }

        private void BirthdayDisplayChange()
        {
            // Flips the display flag: 0 becomes 1 and any other value becomes 0, e.g. 1 gives 0.
            // SetUp is the callback, so the birthday text follows the new flag.
            int display = model.ResponseProfileData.user.birthday_display == 0 ? 1 : 0;
            model.SendBirthdayProtocol(display, SetUp);
        }

        private void CopyUserID()
        {
            // Copies the ID as shown on screen, which is whatever SetUp last wrote from
            // LoginPlayerPrefs.
            UniClipboard.Clipboard.Text = view.userId.text;
        }

        private void EditIntoroduction()
        {
            view.editSelfIntroductionPopup = Instantiate(view.editSelfIntroductionPopupPref);
            view.editSelfIntroductionPopup.Initialize();
            view.editSelfIntroductionPopup.inputField.text =
                SingletonObject<GameData>.Instance.responseHomeFirst.user.introduction;
            HeaderManager.SetFrontUI(view.editSelfIntroductionPopup.gameObject.transform);
            // After SetFrontUI places the popup, zero offsets make its RectTransform edges match
            // its anchors, so it stretches over the anchored area.
            view.editSelfIntroductionPopup.GetComponent<RectTransform>().offsetMax = Vector3.zero;
            view.editSelfIntroductionPopup.GetComponent<RectTransform>().offsetMin = Vector3.zero;
            view.editSelfIntroductionPopup.OnResult.Subscribe(result => ResultEditSelfIntroductionPopup(result))
                .AddTo(view.editSelfIntroductionPopup.gameObject);
        }

        private void ResultEditSelfIntroductionPopup(string result)
        {
            if (result == CommonPopup.Result.CONFIRM)
            {
                model.SendProtocolProfileSelfintroduction(view.editSelfIntroductionPopup.inputField.text,
                    ReceiveProtocolProfileSelfintroduction);
            }
            else
            {
                Destroy(view.editSelfIntroductionPopup.gameObject);
            }
        }

        /// <summary>
        /// Unlike the name flow, the popup is closed even on an NG word, and the label shows the
        /// introduction returned by the server rather than the typed text.
        /// </summary>
        private void ReceiveProtocolProfileSelfintroduction(
            CalbeTia.CommunicationProtocol.ResponseCommon<Protocol.Profile.Introduction.ResponseProfileIntroduction> res)
        {
            view.selfIntroduction.text = res.data.result.introduction;
            Destroy(view.editSelfIntroductionPopup.gameObject);
            if (Convert.ToBoolean(res.data.result.is_ngword))
            {
                CommonDialog.ShowConfirmDialog(ErrorIntroductionNgWord);
            }
        }

        /// <summary>
        /// Reads name, level and introduction from GameData, the birthday flag and date from the
        /// model's profile response, and the user ID from LoginPlayerPrefs; it is rerun after each
        /// name change and birthday toggle.
        /// </summary>
        public void SetUp()
        {
            view.playerName.text = SingletonObject<GameData>.Instance.responseHomeFirst.user.name;
            view.level.text = SingletonObject<GameData>.Instance.responseHomeFirst.user.level.ToString();
            if (model.ResponseProfileData.user.birthday_display == 1 &&
                model.ResponseProfileData.user.game_birthday != string.Empty)
            {
                // Without a year ("02-29"), a date that does not parse in this year is read in the leap year 2000.
                var birthday = DateTime.TryParse(model.ResponseProfileData.user.game_birthday, out var date) ? date : DateTime.Parse("2000-" + model.ResponseProfileData.user.game_birthday);
                // Shown as month/day without padding, e.g. "02-29" read as 2000-02-29 gives
                // "2/29".
                view.birthday.text = birthday.Month + "/" + birthday.Day;
            }
            else
            {
                view.birthday.text = string.Empty;
            }

            view.userId.text = LoginPlayerPrefs.Load().id;
            view.selfIntroduction.text = SingletonObject<GameData>.Instance.responseHomeFirst.user.introduction;

            // A title ID of 0 means no title: the placeholder is shown and the title image hidden,
            // and the reverse happens for any other ID.
            view.mainTitleUnset.SetActive(SingletonObject<GameData>.Instance
                .responseHomeFirst.user.title_id1 == 0);
            view.mainTitle.gameObject.SetActive(!(SingletonObject<GameData>.Instance
                .responseHomeFirst.user.title_id1 == 0));

            view.subTitleUnset.SetActive(SingletonObject<GameData>.Instance
                .responseHomeFirst.user.title_id2 == 0);
            view.subTitle.gameObject.SetActive(!(SingletonObject<GameData>.Instance
                .responseHomeFirst.user.title_id2 == 0));

            // activeInHierarchy also depends on the parents, so a title is only loaded while the
            // whole panel is active, not merely when its ID is non-zero.
            if (view.mainTitle.gameObject.activeInHierarchy)
            {
                view.mainTitle.titleID = SingletonObject<GameData>.Instance
                    .responseHomeFirst.user.title_id1;
                view.mainTitle.Load();
            }

            if (view.subTitle.gameObject.activeInHierarchy)
            {
                view.subTitle.titleID = SingletonObject<GameData>.Instance
                    .responseHomeFirst.user.title_id2;
                view.subTitle.Load();
            }
        }
    }
}
