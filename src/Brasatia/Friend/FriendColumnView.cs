/*
 * Shows one row of a friend list. SetData fills the texts, partner icon and title banners, then
 * shows only the action buttons that fit the row's ListType. Initialize connects each button to a
 * private handler. That handler passes the row's current data to every listener added through the
 * matching AddListener method. Release swaps those listeners back to no-ops. Clicks use whatever
 * SetData last stored, so SetData should run before the row can be clicked.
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
    /// フレンド一覧の1行（一覧の種類ごとにボタンを切り替える）
    /// </summary>
    public class FriendColumnView : ViewBase
    {
        /// <summary>
        /// Null until SetData runs, and passed unchanged to every click listener.
        /// </summary>
        private FriendColumnData _data;

        #region Variable (Inspector)
        [SerializeField]
        private FriendHotokeIcon _hotokeIcon;
        [SerializeField]
        private Text _nameText;
        [SerializeField]
        private Text _levelText;
        [SerializeField]
        private Text _lastLoginText;
        [SerializeField]
        private Text _commentText;
        [SerializeField]
        private FriendTitlebunner _mainBunner;
        [SerializeField]
        private FriendTitlebunner _subBunner;

        // (詳細、庭園、解除、却下、承認、申請中止、申請)
        [SerializeField]
        private Button _detailButton;
        [SerializeField]
        private Button _gardenButton;
        [SerializeField]
        private Button _removeButton;
        [SerializeField]
        private Button _rejectButton;
        [SerializeField]
        private Button _approvalButton;
        [SerializeField]
        private Button _cancelButton;
        [SerializeField]
        private Button _requestButton;
        #endregion

        #region Event
        /// <summary>
        /// Each delegate starts as an empty lambda, so a click with no listener still has something
        /// to call. Because += chains listeners, adding the same action twice makes it run twice
        /// per click.
        /// </summary>
        private Action<object> _onClickDetail = _ => { };
        private Action<object> _onClickGarden = _ => { };
        private Action<object> _onClickRemove = _ => { };
        private Action<object> _onClickReject = _ => { };
        private Action<object> _onClickApproval = _ => { };
        private Action<object> _onClickCancel = _ => { };
        private Action<object> _onClickRequest = _ => { };
        #endregion

        #region Method (Public / Event)
        public void AddListenerDetail(Action<object> action) { _onClickDetail += action; }
        public void AddListenerGarden(Action<object> action) { _onClickGarden += action; }
        public void AddListenerRemove(Action<object> action) { _onClickRemove += action; }
        public void AddListenerReject(Action<object> action) { _onClickReject += action; }
        public void AddListenerApproval(Action<object> action) { _onClickApproval += action; }
        public void AddListenerCancel(Action<object> action) { _onClickCancel += action; }
        public void AddListenerRequest(Action<object> action) { _onClickRequest += action; }

        /// <summary>
        /// _data is read when the click happens, so a row given new data by SetData reports the new
        /// data.
        /// </summary>
        private void OnClickDetail() { _onClickDetail(_data); }
        private void OnClickGarden() { _onClickGarden(_data); }
        private void OnClickRemove() { _onClickRemove(_data); }
        private void OnClickReject() { _onClickReject(_data); }
        private void OnClickApproval() { _onClickApproval(_data); }
        private void OnClickCancel() { _onClickCancel(_data); }
        private void OnClickRequest() { _onClickRequest(_data); }
        #endregion

        /// <summary>
        /// 表示内容をセットし、一覧の種類に合わせたボタンだけを表示する
        /// </summary>
        public void SetData(FriendColumnData data)
        {
            _data = data;

            _nameText.text = data.name;
            _levelText.text = data.userLevel.ToString();
            _lastLoginText.text = data.lastLogin;
            _commentText.text = data.comment;
            _mainBunner.titleId = data.mainTitle;
            _subBunner.titleId = data.subTitle;

            // パートナー未設定は空表示
            if (0 < data.hotokeId)
            {
                _hotokeIcon.Load(new FriendHotokeData(data.hotokeId));
            }
            else
            {
                // Without this Clear, a row given new data that has no partner would keep the icon
                // from its earlier data.
                _hotokeIcon.Clear();
            }

            // フレンド: 庭園・解除 / 承認待ち: 却下・承認 / 申請中: 申請中止 / 検索: 申請
            _gardenButton.gameObject.SetActive(data.type == ListType.FRIEND);
            _removeButton.gameObject.SetActive(data.type == ListType.FRIEND);
            _rejectButton.gameObject.SetActive(data.type == ListType.PENDING);
            _approvalButton.gameObject.SetActive(data.type == ListType.PENDING);
            _cancelButton.gameObject.SetActive(data.type == ListType.REQUEST);
            _requestButton.gameObject.SetActive(data.type == ListType.SEARCH);
        }

        protected override IEnumerator Initialize()
        {
            _detailButton.SetPlaySE(SeId.ID_00003_SELECT);
            _gardenButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            _removeButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            _rejectButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            _approvalButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            _cancelButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            _requestButton.SetPlaySE(SeId.ID_00001_CONFIRM);

            // Button listeners are added once here. Release resets only the delegates, so this
            // button-to-handler wiring stays for the view's lifetime.
            _detailButton.onClick.AddListener(OnClickDetail);
            _gardenButton.onClick.AddListener(OnClickGarden);
            _removeButton.onClick.AddListener(OnClickRemove);
            _rejectButton.onClick.AddListener(OnClickReject);
            _approvalButton.onClick.AddListener(OnClickApproval);
            _cancelButton.onClick.AddListener(OnClickCancel);
            _requestButton.onClick.AddListener(OnClickRequest);

            yield return null;
        }

        /// <summary>
        /// No text needs localizing; the coroutine just yields one frame.
        /// </summary>
        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        /// <summary>
        /// Drops every listener added through the AddListener methods by restoring the empty
        /// defaults.
        /// </summary>
        protected override void Release()
        {
            _onClickDetail = _ => { };
            _onClickGarden = _ => { };
            _onClickRemove = _ => { };
            _onClickReject = _ => { };
            _onClickApproval = _ => { };
            _onClickCancel = _ => { };
            _onClickRequest = _ => { };
        }
    }
}
