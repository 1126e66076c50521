/*
 * Runs a friend-search popup that shows the player's own ID with its characters spaced apart, lets
 * the player copy it, and passes a typed ID on to search listeners. Initialize wires the two close
 * buttons, the search button and the copy button, then builds the displayed ID from
 * LoginPlayerPrefs. Callers subscribe through the AddListner methods. A search passes the raw
 * input text and then hides the view. A copy passes the displayed ID with all whitespace stripped,
 * which undoes the spacing added for display.
 */
using System;
using System.Collections;
using CalbeTia;
using CalbeTia.MVC;
using UnityEngine;
using UnityEngine.UI;
using Event = System.Action<object>;

namespace Brasatia.Friend
{
    public class FriendSearchView : ViewBase
    {
        [SerializeField]
        private WebGLNativeInputField _idInputField;
        [SerializeField]
        private Text _myIdText;
        [SerializeField]
        private Button _commonCloseButton;
        [SerializeField]
        private Button _searchCloseButton;
        [SerializeField]
        private Button _searchButton;
        [SerializeField]
        private Button _copyButton;

        /// <summary>
        /// Both events start as no-op lambdas, so Invoke never meets a null delegate, even with no
        /// subscribers or after every added listener has been removed again.
        /// </summary>
        private Event _onClickSearch = _ => {};
        private Event _onClickCopy   = _ => {};

        public bool visible
        {
            set
            {
                gameObject.SetActive(value);
            }
        }

        public void AddListnerSearch(Event action)
        {
            _onClickSearch += action;
        }
        public void AddListnerCopy(Event action)
        {
            _onClickCopy += action;
        }
        public void RemoveListnerSearch(Event action)
        {
            _onClickSearch -= action;
        }
        public void RemoveListnerCopy(Event action)
        {
            _onClickCopy -= action;
        }

        private void OnClickCloseButton()
        {
            visible = false;
        }

        private void OnClickSearchButton()
        {
            // Listeners receive the input text boxed as an object, and the view closes after
            // notifying them, even when the text is empty.
            _onClickSearch.Invoke(_idInputField.text);
            visible = false;
        }

        private void OnClickCopyButton()
        {
            string text = _myIdText.text;
            // \s matches every whitespace character, so the displayed "A B 1 2 " becomes "AB12"
            // before it reaches the copy listeners.
            string result = System.Text.RegularExpressions.Regex.Replace(text, @"\s", string.Empty);
            _onClickCopy.Invoke(result);
        }


        protected override IEnumerator Initialize()
        {
            _commonCloseButton.onClick.AddListener(OnClickCloseButton);
            _searchCloseButton.onClick.AddListener(OnClickCloseButton);
            _searchButton.onClick.AddListener(OnClickSearchButton);
            _copyButton.onClick.AddListener(OnClickCopyButton);

            char[] idArray  = LoginPlayerPrefs.Load().id.ToCharArray();
            string idFormat = string.Empty;
            for (int i = 0; i < idArray.Length; i++)
            {
                // Each character is followed by a space, including the last one, so an ID "AB12"
                // is shown as "A B 1 2 ".
                idFormat = idFormat + idArray[i] + " ";
            }

            _myIdText.text = idFormat;

            yield return null;
        }

        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        protected override void Release()
        {
        }

        protected override void OnEnable()
        {
        }

        protected override void OnDisable()
        {
        }
    }
}
