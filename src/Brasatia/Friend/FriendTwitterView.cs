/*
 * Runs a popup for composing a tweet, where the user types custom text that is placed above a
 * fixed default text while a counter shows how many characters remain. Initialize sets the input
 * limit from the default text's length and wires the input field and the three buttons.
 * CombiningText joins the two parts with a newline. Close, cancel and send each only hide the
 * view.
 */
using System.Collections;
using CalbeTia.MVC;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Friend
{
    public class FriendTwitterView : ViewBase
    {
        private const int MAX_TWEET_TEXT = 139;

        [SerializeField]
        private WebGLNativeInputField _customText;
        [SerializeField]
        private Text _numText;
        [SerializeField]
        private Text _defaultText;
        [SerializeField]
        private Button _closeButton;
        [SerializeField]
        private Button _cancelButton;
        [SerializeField]
        private Button _sendButton;

        public bool visible
        {
            set
            {
                gameObject.SetActive(value);
            }
        }
        public string CombiningText
        {
            get
            {
                return _customText.text + "\n" + _defaultText.text;
            }
        }

        protected override IEnumerator Initialize()
        {
            // The 139-character budget is shared with the default text, so a 40-character default
            // leaves a limit of 99 for the custom text. The limit is computed once here, so later
            // changes to the default text do not update it.
            _customText.characterLimit = MAX_TWEET_TEXT - _defaultText.text.Length;
            _numText.text = _customText.characterLimit.ToString();
            _customText.onValueChanged.AddListener(OnInputTextUpdate);
            _closeButton.onClick.AddListener(OnClickClose);
            _sendButton.onClick.AddListener(OnClickSend);
            _cancelButton.onClick.AddListener(OnClickCancel);

            yield return null;
        }

        private void OnInputTextUpdate(string change)
        {
            // The remaining count is the limit minus the current input length; for example, a
            // limit of 99 with 10 typed characters shows 89.
            int num = _customText.characterLimit - change.Length;
            _numText.text = num.ToString();
        }



        private void OnClickCancel()
        {
            visible = false;
        }

        private void OnClickSend()
        {
            visible = false;
        }

        private void OnClickClose()
        {
            visible = false;
        }

        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        protected override void Release()
        {
        }
    }
}
