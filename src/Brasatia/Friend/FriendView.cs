/*
 * Builds the main friend screen, with serializable tables that map each list type to its filter
 * controls and to the Transform that holds its rows. FriendView turns button and toggle clicks
 * into events for subscribed listeners and shows a count for each list. For each list type it also
 * keeps a map from user id to the row GameObject it has placed under that list's content
 * Transform. Initialize must run before any column method, because it creates that map for FRIEND,
 * PENDING, REQUEST and SEARCH. isInit becomes true once InitializeLocalizingUI runs and false
 * again on Release.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalbeTia;
using CalbeTia.MVC;
using UnityEngine;
using UnityEngine.UI;
using Event = System.Action<object>;

namespace Brasatia.Friend
{
    /// <summary>
    /// Holds one list's filter controls; Initialize hooks up sound and click handlers on every
    /// entry, so both fields must be assigned for each entry.
    /// </summary>
    [Serializable]
    public class FilterCommonUI
    {
        public Button refineButton;
        public Toggle sortToggle;
    }

    /// <summary>
    /// Maps a list type to its filter controls; GetTable yields the dictionary that refineButton,
    /// sortButton and Initialize read.
    /// </summary>
    [Serializable]
    public class FilterCommonUITable : Serialize.TableBase<ListType, FilterCommonUI, FilterCommonUIPair>
    {

    }
    /// <summary>
    /// Key and value entry that the filter table is built from.
    /// </summary>
    [Serializable]
    public class FilterCommonUIPair : Serialize.KeyAndValue<ListType, FilterCommonUI>
    {
        public FilterCommonUIPair(ListType key, FilterCommonUI value) : base(key, value)
        {
        }
    }

    // 一覧の種別に分けたテーブル
    [Serializable]
    public class ContentsTable : Serialize.TableBase<ListType, Transform, ContentsPair>
    {

    }

    /// <summary>
    /// Entry for ContentsTable that pairs a list type with the Transform its rows are placed under.
    /// </summary>
    [Serializable]
    public class ContentsPair : Serialize.KeyAndValue<ListType, Transform>
    {
        public ContentsPair(ListType key, Transform value) : base(key, value)
        {
        }
    }
}
namespace Brasatia.Friend
{
    public class FriendView : ViewBase
    {
        /// <summary>
        /// Set by InitializeLocalizingUI, cleared by Release and read through isInit.
        /// </summary>
        private bool _isInit = false;
        /// <summary>
        /// Selects which filter-table entry refineButton and sortButton return; it holds the enum's
        /// zero value until activeLsit is set.
        /// </summary>
        private ListType _activeList;

        [SerializeField]
        private Text _numFriendText;
        [SerializeField]
        private Text _numPendingText;
        [SerializeField]
        private Text _numApplyingText;
        [SerializeField]
        private Text _numSearchText;
        [SerializeField]
        private Button _allRejectButton;
        [SerializeField]
        private Button _allApprovalButton;
        [SerializeField]
        private Button _idSearchButton;
        [SerializeField]
        private Button _updateButton;
        [SerializeField]
        private Button _twitterButton;
        [SerializeField]
        private Button _lineButton;

        [SerializeField]
        private FilterCommonUITable _filterUITable;
        [SerializeField]
        private ContentsTable _contentsTable;

        [SerializeField]
        private GameObject _pendingExclamation;   //!<PendingタブのExclamation


        /// <summary>
        /// Maps each list type to its rows keyed by user id; it is null until Initialize runs.
        /// </summary>
        private Dictionary<ListType, Dictionary<string, GameObject>> _listColumnTable;

        // 接続表
        private Event _onClickRefine   = _ => { };
        /// <summary>
        /// Unlike the other events, sort listeners receive a SortType boxed as object rather than
        /// null.
        /// </summary>
        private Event _onClickSort     = _ => { };
        private Event _onClickAllReject = _ => { };
        private Event _onClickAllApproval = _ => { };
        private Event _onClickIdSearch = _ => { };
        private Event _onClickListUpdate = _ => { };
        private Event _onClickTwitter = _ => { };
        private Event _onClickLINE = _ => { };

        public bool isInit
        {
            get { return _isInit; }
        }

        // 現在操作しているリスト
        public ListType activeLsit
        {
            set
            {
                _activeList = value;
            }
        }

        // 操作中の絞込みボタン
        public Button refineButton
        {
            get
            {
                // The dictionary indexer throws KeyNotFoundException if the active list type has
                // no entry in the filter table.
                return _filterUITable.GetTable()[_activeList].refineButton;
            }
        }

        /// <summary>
        /// ボタンの見た目を押した状態にする
        /// </summary>
        public void SetRefineSpriteState(FilterButtonSprite btnImage)
        {
            Debug.Log("SetRefineSpriteState( " + btnImage + " )");
            // Without a pressed sprite the button falls back to colour tint. Otherwise it switches
            // to sprite swap and replaces only the sprites that are given, keeping the rest of its
            // current SpriteState.
            if (btnImage.pressed == null)
            {
                refineButton.transition = Selectable.Transition.ColorTint;
            }
            else
            {
                refineButton.transition = Selectable.Transition.SpriteSwap;
                // SpriteState is a struct, so a copy is edited and then assigned back to the
                // button at the end.
                SpriteState state = refineButton.spriteState;
                state.pressedSprite = btnImage.pressed;
                if (btnImage.highlighted != null)
                {
                    state.highlightedSprite = btnImage.highlighted;
                }
                if (btnImage.disabled != null)
                {
                    state.disabledSprite = btnImage.disabled;
                }
                refineButton.spriteState = state;
            }
        }

        // ソート切替ボタン
        public Toggle sortButton
        {
            get
            {
                return _filterUITable.GetTable()[_activeList].sortToggle;
            }
        }

        // 各リストの数表示
        public string friendNum
        {
            set
            {
                _numFriendText.text = value;
            }
        }

        public string pendingNum
        {
            set
            {
                _numPendingText.text = value;
            }
        }

        public string applyingNum
        {
            set
            {
                _numApplyingText.text = value;
            }
        }

        public string searchNum
        {
            set
            {
                _numSearchText.text = value;
            }
        }
        public bool pendingExclamation
        {
            set
            {
                _pendingExclamation.SetActive(value);
            }
        }

        // 指定したリストは作成済みか？
        public bool IsAlreadyColumnCreate(ListType type, string userId)
        {
            // Only the four list types created in Initialize have entries; any other type throws.
            return _listColumnTable[type].ContainsKey(userId);
        }

        #region ボタン処理

        // 絞り込みボタン
        private void OnClickRefine()
        {
            // Listeners get null, so they cannot tell from the event which list's refine button
            // was pressed.
            _onClickRefine.Invoke(null);
        }

        // ソートボタン
        private void OnClickSort( bool change )
        {
            // The toggle's new value picks the order: on gives ASCENDING and off gives DESCENDING.
            SortType type = SortType.DESCENDING;
            if( change )
            {
                type = SortType.ASCENDING;
            }

            _onClickSort.Invoke(type);
        }

        // 全て拒否ボタン
        private void OnClickAllReject()
        {
            _onClickAllReject.Invoke(null);
        }

        // 全て承認ボタン
        private void OnClickAllApproval()
        {
            _onClickAllApproval.Invoke(null);
        }

        // ID検索ボタン
        private void OnClickIdSearch()
        {
            _onClickIdSearch.Invoke(null);
        }

        // 一覧更新ボタン
        private void OnClickListUpdate()
        {
            _onClickListUpdate.Invoke(null);
        }

        // Twiterボタン
        private void OnClickTwitter()
        {
            _onClickTwitter.Invoke(null);
        }

        // LINEボタン
        private void OnClickLINE()
        {
            _onClickLINE.Invoke(null);
        }

        #endregion

        #region 外部イベント
        public void AddListenerRefine(Event action)
        {
            _onClickRefine += action;
        }
        public void RemoveListenerRefine(Event action)
        {
            _onClickRefine -= action;
        }

        public void AddListenerSort(Event action)
        {
            _onClickSort += action;
        }
        public void RemoveListenerSort(Event action)
        {
            _onClickSort -= action;
        }

        public void AddListenerAllReject(Event action)
        {
            _onClickAllReject += action;
        }
        public void RemoveListenerAllReject(Event action)
        {
            _onClickAllReject -= action;
        }

        public void AddListenerAllApproval(Event action)
        {
            _onClickAllApproval += action;
        }
        public void RemoveListenerAllApproval(Event action)
        {
            _onClickAllApproval -= action;
        }

        public void AddListenerIdSearch(Event action)
        {
            _onClickIdSearch += action;
        }
        public void RemoveListenerIdSearch(Event action)
        {
            _onClickIdSearch -= action;
        }

        public void AddListenerListUpdate(Event action)
        {
            _onClickListUpdate += action;
        }
        public void RemoveListenerListUpdate(Event action)
        {
            _onClickListUpdate -= action;
        }

        public void AddListenerTwitter(Event action)
        {
            _onClickTwitter += action;
        }
        public void RemoveListenerTwitter(Event action)
        {
            _onClickTwitter -= action;
        }

        public void AddListenerLINE(Event action)
        {
            _onClickLINE += action;
        }
        public void RemoveListenerLINE(Event action)
        {
            _onClickLINE -= action;
        }

        #endregion

        // 指定したリストのコンテンツ親を取得する
        private Transform GetColumnParent(ListType type)
        {
            return _contentsTable.GetTable()[type];
        }

        #region カラム操作

        // カラムをセットしてテーブルに登録
        public void SetColumn(ListType type, GameObject column)
        {
            // The row must carry a FriendColumnData component, whose userId becomes its key.
            FriendColumnData data = column.GetComponent<FriendColumnData>();
            SetColumn(type, data.userId, column);
        }

        // カラムをセットしてテーブルに登録
        public void SetColumn(ListType type, string userId, GameObject column)
        {
            // If the user is already in this list, the call does nothing, and the new GameObject
            // is neither registered nor reparented.
            if (_listColumnTable[type].ContainsKey(userId)) { return; }

            _listColumnTable[type].Add(userId, column);
            // SetParent keeps the world position by default, so afterwards z is zeroed and scale
            // reset to one to fit the row into the content's local space.
            column.transform.SetParent(GetColumnParent(type));
            Vector3 pos = column.transform.localPosition;
            pos.z = 0;
            column.transform.localPosition = pos;
            column.transform.localScale = Vector3.one;
        }

        // 指定したユーザーのカラムを削除
        public void RemoveColumn(ListType type, string userId)
        {
            // The indexer throws if the user id is not registered; the object is destroyed before
            // its entry is removed.
            GameObject remVal = _listColumnTable[type][userId];
            DestroyObject(remVal);
            _listColumnTable[type].Remove(userId);
        }

        // 指定したタイプのリストのカラムを全削除削除
        public void AllRemoveColumn(ListType type)
        {
            // Destroys every row of the list first and empties the map afterwards, since the
            // dictionary must not change while it is being enumerated.
            foreach (GameObject column in _listColumnTable[type].Values)
            {
                DestroyObject(column);
            }
            _listColumnTable[type].Clear();
        }

        #endregion
        protected override IEnumerator Initialize()
        {
            Dictionary<ListType, FilterCommonUI> filterTable = _filterUITable.GetTable();
            foreach (FilterCommonUI filterUI in filterTable.Values)
            {
                // Every list's refine button and sort toggle share the same handlers, so listeners
                // cannot tell from the event which list's control was used.
                filterUI.refineButton.SetPlaySE(SeId.ID_00001_CONFIRM);
                filterUI.refineButton.onClick.AddListener(OnClickRefine);
                filterUI.sortToggle.SetPlaySE(SeId.ID_00003_SELECT);
                filterUI.sortToggle.onValueChanged.AddListener(OnClickSort);
            }

            // Reject buttons use the cancel sound, approve and share buttons use the confirm
            // sound, and search and update use the select sound.
            _allRejectButton.SetPlaySE(SeId.ID_00002_CANCEL);
            _allApprovalButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            _idSearchButton.SetPlaySE(SeId.ID_00003_SELECT);
            _updateButton.SetPlaySE(SeId.ID_00003_SELECT);
            _twitterButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            _lineButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            _allRejectButton.onClick.AddListener(OnClickAllReject);
            _allApprovalButton.onClick.AddListener(OnClickAllApproval);
            _idSearchButton.onClick.AddListener(OnClickIdSearch);
            _updateButton.onClick.AddListener(OnClickListUpdate);
            _twitterButton.onClick.AddListener(OnClickTwitter);
            _lineButton.onClick.AddListener(OnClickLINE);

            // Each of the four list types starts with an empty row map, and this must exist before
            // any column method is called.
            _listColumnTable = new Dictionary<ListType, Dictionary<string, GameObject>>
            {
                { ListType.FRIEND , new Dictionary<string, GameObject>() },
                { ListType.PENDING , new Dictionary<string, GameObject>() },
                { ListType.REQUEST , new Dictionary<string, GameObject>() },
                { ListType.SEARCH , new Dictionary<string, GameObject>() }
            };

            yield return null;
        }

        protected override IEnumerator InitializeLocalizingUI()
        {
            // Because this runs after Initialize, isInit reports true only once both setup steps
            // have run.
            _isInit = true;
            yield return null;
        }

        protected override void Release()
        {
            // Only the flag is cleared; listeners, rows and the row maps remain.
            _isInit = false;
        }
    }
}
