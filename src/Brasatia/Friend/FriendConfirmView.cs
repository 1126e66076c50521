/*
 * A yes/no dialog for one friend action, or for a bulk action on a count of requests. SetData and
 * SetConfirmType each rebuild the view, so they can be called in either order and the later call
 * decides what is shown. The message uses the user's name for single-user types and the count for
 * the ALL_ types. The user panel is shown only when the data is a FriendColumnData. Any button
 * first calls its listeners, then hides the dialog and clears all listeners.
 */
using System;
using System.Collections;
using CalbeTia;
using CalbeTia.MVC;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Friend
{
    /// <summary>
    /// フレンド操作の確認画面（はい・いいえ）
    /// </summary>
    public class FriendConfirmView : ViewBase
    {
        // 対象のデータ（FriendColumnData、一括操作は件数）
        private object _data;
        private ConfirmType _confirmType;

        #region Variable (Inspector)
        [SerializeField]
        private Text _messageText;
        [SerializeField]
        private GameObject _userInfo;
        [SerializeField]
        private FriendHotokeIcon _hotokeIcon;
        [SerializeField]
        private Text _nameText;
        [SerializeField]
        private Text _levelText;
        [SerializeField]
        private Text _lastLoginText;
        [SerializeField]
        private Button _yesButton;
        [SerializeField]
        private Button _noButton;
        [SerializeField]
        private Button _commonCloseButton;
        #endregion

        #region Event
        /// <summary>
        /// Empty defaults, so a button press with no listener still has something to call.
        /// </summary>
        private Action<ConfirmType, object> _onClickYes = (t, d) => { };
        private Action<ConfirmType, object> _onClickNo = (t, d) => { };
        private Action<object> _onClickCommonClose = _ => { };
        #endregion

        /// <summary>
        /// Write-only property. Close sets it to false; showing the dialog is left to the caller.
        /// </summary>
        public bool visible { set { gameObject.SetActive(value); } }

        #region Method (Public / Event)
        public void AddListenerYes(Action<ConfirmType, object> action) { _onClickYes += action; }
        public void AddListenerNo(Action<ConfirmType, object> action) { _onClickNo += action; }
        public void AddListenerCommonClose(Action<object> action) { _onClickCommonClose += action; }

        // 呼び出し後に閉じる（閉じるとリスナーは空に戻るので、開くたびに登録し直す）
        private void OnClickYes()
        {
            // The listener runs before Close, so it still sees the type and data. Any listener it
            // adds while running is wiped by Close straight after.
            _onClickYes(_confirmType, _data);
            Close();
        }

        private void OnClickNo()
        {
            _onClickNo(_confirmType, _data);
            Close();
        }

        private void OnClickCommonClose()
        {
            // The common close button passes only the data, not the confirm type.
            _onClickCommonClose(_data);
            Close();
        }
        #endregion

        /// <summary>
        /// 対象のデータ（FriendColumnData、一括操作は件数）
        /// </summary>
        public void SetData(object data)
        {
            // Until SetConfirmType is also called, _confirmType keeps its default, REQUEST (the
            // first enum value). With a null _data this shows the request text with an empty name.
            _data = data;
            UpdateView();
        }

        public void SetConfirmType(ConfirmType type)
        {
            _confirmType = type;
            UpdateView();
        }

        private void UpdateView()
        {
            // Example: data 3 (a boxed int) gives a null column, an empty name and num 3, so
            // ALL_REJECT reads "3件…". A FriendColumnData gives num 0.
            var column = _data as FriendColumnData;
            string name = (column == null) ? string.Empty : column.name;
            int num = (_data is int) ? (int)_data : 0;

            // There is no default branch, so a value not listed here leaves the previous message
            // in place.
            switch (_confirmType)
            {
                case ConfirmType.REQUEST:
                    _messageText.text = name + "さんに仏友申請を行いますか？";
                    break;
                case ConfirmType.REJECT:
                    _messageText.text = name + "さんからの仏友申請を却下しますか？";
                    break;
                case ConfirmType.APPROVAL:
                    _messageText.text = name + "さんからの仏友申請を承認しますか？";
                    break;
                case ConfirmType.CANCEL:
                    _messageText.text = name + "さんへの仏友申請を中止しますか？";
                    break;
                case ConfirmType.REMOVE:
                    _messageText.text = name + "さんを仏友から解除しますか？";
                    break;
                case ConfirmType.GARDEN:
                    _messageText.text = name + "さんの庭園へ遊びに行きますか？";
                    break;
                case ConfirmType.ALL_REJECT:
                    _messageText.text = num + "件の仏友申請を全て却下しますか？";
                    break;
                case ConfirmType.ALL_APPROVAL:
                    _messageText.text = num + "件の仏友申請を全て承認しますか？";
                    break;
            }

            // 一括操作はユーザー情報を出さない
            _userInfo.SetActive(column != null);
            // For bulk types, the name, level and login fields keep their old values, but they
            // stay hidden with _userInfo.
            if (column == null)
            {
                return;
            }
            _nameText.text = column.name;
            _levelText.text = column.userLevel.ToString();
            _lastLoginText.text = column.lastLogin;
            // Same rule as the list row: a hotokeId of 0 or below clears the icon instead of
            // loading one.
            if (0 < column.hotokeId)
            {
                _hotokeIcon.Load(new FriendHotokeData(column.hotokeId));
            }
            else
            {
                _hotokeIcon.Clear();
            }
        }

        /// <summary>
        /// Resetting listeners here means a dialog reopened without new registrations does nothing
        /// on its buttons except close.
        /// </summary>
        private void Close()
        {
            visible = false;

            _onClickYes = (t, d) => { };
            _onClickNo = (t, d) => { };
            _onClickCommonClose = _ => { };
        }

        /// <summary>
        /// Yes plays the confirm sound; no and the common close play the cancel sound.
        /// </summary>
        protected override IEnumerator Initialize()
        {
            _yesButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            _noButton.SetPlaySE(SeId.ID_00002_CANCEL);
            _commonCloseButton.SetPlaySE(SeId.ID_00002_CANCEL);

            _yesButton.onClick.AddListener(OnClickYes);
            _noButton.onClick.AddListener(OnClickNo);
            _commonCloseButton.onClick.AddListener(OnClickCommonClose);

            yield return null;
        }

        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        /// <summary>
        /// Drops listeners on release in the same way Close does, without hiding the dialog.
        /// </summary>
        protected override void Release()
        {
            _onClickYes = (t, d) => { };
            _onClickNo = (t, d) => { };
            _onClickCommonClose = _ => { };
        }
    }
}
