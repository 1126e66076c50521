/*
 * Runs the friend screen: it loads popups and list rows, sends friend-list, search and
 * friend-action requests through FriendModel, and redraws the rows when the model reports back.
 * PreInitialize builds the model, registers its response handlers and asks for the friend list
 * before any view exists. Initialize then sets up the main view, creates the popups one at a time
 * and wires their buttons. Row and toolbar buttons open the shared confirm popup. Its Yes callback
 * sends the matching request, and the model's update callback rebuilds the rows of the active tab
 * in the chosen sort order.
 */
using CalbeTia;
using CalbeTia.MVC;
using CalbeTia.Object;
using CalbeTia.Sound;
using Common.Util;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Friend
{
    public class FriendController : ControllerBase
    {
        /// <summary>
        /// Every popup instance made by CreatePopup, kept so that Release can destroy them when the
        /// screen is torn down.
        /// </summary>
        List<GameObject> _popupList = new List<GameObject>();
        /// <summary>
        /// Set by the list-update button and cleared when CreateColumn finishes or gets a null
        /// list, so a second refresh press is ignored until the rows are rebuilt.
        /// </summary>
        bool _isUpdating = false;

        [SerializeField] FriendView _view;
        FriendModel _model;
        GUITabController _tabController;
        FriendDetailController _detailController;
        FriendConfirmView _confirmView;
        FriendSearchView _searchView;
        FriendResultView _resultView;
        FriendFilterView _filterView;
        FriendTwitterView _twitterView;
        /// <summary>
        /// Row template loaded from Resources in PreInitialize and cloned once per entry in
        /// CreateColumn.
        /// </summary>
        GameObject _columnPrefab;

        /// <summary>
        /// Asset bundles the base controller must have loaded before this screen starts. The
        /// character bundle for the detail portrait is not listed here; LoadDetailAsset downloads
        /// it when a detail is opened.
        /// </summary>
        protected override string[] GetRequiredAssetBundles()
        {
            var bundles = new string[]
            {
                AssetbundleID.COMMON,
                AssetbundleID.BGM_COMMON,
                AssetbundleID.EQUIPICON,
                AssetbundleID.HOTOKEICON,
                AssetbundleID.TITLEICON,
                AssetbundleID.ALBUM
            };
            return bundles;
        }

        protected override IEnumerator PreInitialize()
        {
            // The row prefab is loaded before the model is built, so it exists before any list
            // response can lead to CreateColumn.
            _columnPrefab = Resources.Load<GameObject>("Friend/FriendColumn");
            _model = new FriendModel();
            // SetColumnInitialize() is called here, so one coroutine instance is handed to the
            // model. That coroutine waits for the view's isInit before it builds rows, so it can
            // run even if the list response arrives before Initialize has set up the view.
            _model.AddListenerUpdateListDelay(SetColumnInitialize());
            _model.AddListenerUpdateList(OnListUpdate);
            _model.AddListenerFriendRequest(OnFriendRequest);
            _model.AddListenerFriendRemove(OnFriendRemove);
            _model.AddListenerFriendReqCancel(OnFriendReqCancel);
            _model.AddListenerFriendAccept(OnFriendAccept);
            _model.AddListenerFriendDeny(OnFriendDeny);
            // Left set until the end of Initialize, when every popup and listener is in place.
            _model.delayUpdate = true;
            // The first list request goes out during pre-initialization, in parallel with the view
            // and popup setup.
            _model.SendFriendList(ListType.FRIEND);
            return base.PreInitialize();
        }

        /// <summary>
        /// Drops each denied user from the pending list. Every entry in the response is removed,
        /// whatever its error code.
        /// </summary>
        void OnFriendDeny(List<Protocol.Friend.Deny.ResponseFriendDenyResults> list)
        {
            foreach (var data in list)
            {
                _model.pending.Remove(data.user_id);
            }
        }

        /// <summary>
        /// Handles a batch of accept results, one entry per user. Only SUCCESS and RECODE_NOTHING
        /// remove the user from pending. Every other code opens the result popup with the
        /// target-friend-max message, once for each failing entry.
        /// </summary>
        void OnFriendAccept(List<Protocol.Friend.Accept.ResponseFriendAcceptResults> list)
        {
            foreach (var data in list)
            {
                var qResult = (RespCode_FriendAccept)data.error_code;
                switch (qResult)
                {
                    case RespCode_FriendAccept.SUCCESS:
                    case RespCode_FriendAccept.RECODE_NOTHING:
                        _model.pending.Remove(data.user_id);
                        break;
                    case RespCode_FriendAccept.FRIEND_MAX:
                    case RespCode_FriendAccept.TARGET_MAX:
                    default:
                        _resultView.SetResultData(ResultType.UNAPPROVED, MessageType.TARGET_FRIEND_MAX);
                        _resultView.visible = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Drops the cancelled user from the sent-request list.
        /// </summary>
        void OnFriendReqCancel(Protocol.Friend.Cancelrequest.ResponseFriendCancelrequestResults obj)
        {
            _model.request.Remove(obj.user_id);
        }

        /// <summary>
        /// Drops the dissolved friend from the friend list.
        /// </summary>
        void OnFriendRemove(Protocol.Friend.Dissolve.ResponseFriendDissolveResults obj)
        {
            _model.friend.Remove(obj.user_id);
        }

        /// <summary>
        /// Maps the request error code to a result message. SUCCESS and NO_EFFECT both take the
        /// user out of the search results. The two capacity cases each show their own message, and
        /// every other code, including unknown values, shows the generic target-error message.
        /// </summary>
        void OnFriendRequest(Protocol.Friend.Request.ResponseFriendRequestResults obj)
        {
            var qResult = (RespCode_FriendReq)obj.error_code;
            switch (qResult)
            {
                case RespCode_FriendReq.SUCCESS:
                    _model.search.Remove(obj.user_id);
                    break;
                case RespCode_FriendReq.FRIEND_MAX:
                    _resultView.SetResultData(ResultType.UNREQUESTED, MessageType.SELF_FRIEND_MAX);
                    _resultView.visible = true;
                    break;
                case RespCode_FriendReq.REQUEST_MAX:
                case RespCode_FriendReq.PENDING_MAX:
                    _resultView.SetResultData(ResultType.UNREQUESTED, MessageType.SELF_REQUEST_MAX);
                    _resultView.visible = true;
                    break;
                case RespCode_FriendReq.NO_EFFECT:
                    _model.search.Remove(obj.user_id);
                    break;
                case RespCode_FriendReq.PARTIAL:
                case RespCode_FriendReq.PARAM:
                case RespCode_FriendReq.SELF_DB_ERR:
                case RespCode_FriendReq.SYSTEM:
                case RespCode_FriendReq.TARGET_DB_ERR:
                case RespCode_FriendReq.USER_ID_ERR:
                default:
                    _resultView.SetResultData(ResultType.UNREQUESTED, MessageType.TARGET_ERROR_REASON);
                    _resultView.visible = true;
                    break;
            }
        }

        /// <summary>
        /// Instantiates the prefab at path and stores its component of type T in the matching
        /// field. It waits for that component's DoInitialize, then hides it. The filter popup also
        /// defaults to LAST_LOGIN, which matches the filter types Initialize gives the model. The
        /// instance is tracked and brought to the front layer even when T matches none of the
        /// branches.
        /// </summary>
        IEnumerator CreatePopup<T>(string path)
        {
            var prefab = Resources.Load<GameObject>(path);
            var popup = Instantiate(prefab);
            var component = popup.GetComponent<T>();
            if (component is FriendDetailController)
            {
                _detailController = component as FriendDetailController;
                yield return _detailController.DoInitialize();
                _detailController.visible = false;
            }
            else if (component is FriendConfirmView)
            {
                _confirmView = component as FriendConfirmView;
                yield return _confirmView.DoInitialize();
                _confirmView.visible = false;
            }
            else if (component is FriendSearchView)
            {
                _searchView = component as FriendSearchView;
                yield return _searchView.DoInitialize();
                _searchView.visible = false;
            }
            else if (component is FriendResultView)
            {
                _resultView = component as FriendResultView;
                yield return _resultView.DoInitialize();
                _resultView.visible = false;
            }
            else if (component is FriendFilterView)
            {
                _filterView = component as FriendFilterView;
                yield return _filterView.DoInitialize();
                _filterView.SetDefault(FilterType.LAST_LOGIN);
                _filterView.visible = false;
            }
            else if (component is FriendTwitterView)
            {
                _twitterView = component as FriendTwitterView;
                yield return _twitterView.DoInitialize();
                _twitterView.visible = false;
            }
            // Added to the list before SetFrontUI so that Release destroys every popup this method
            // creates.
            _popupList.Add(popup);
            CalbeTia.Manager.HeaderManager.SetFrontUI(popup);
            yield return null;
        }

        /// <summary>
        /// The order matters here: the popups must exist before SetConfirm and the search listeners
        /// use them. _resultView must be set before OnFriendAccept or OnFriendRequest can show a
        /// message. _model.delayUpdate stays set until everything is wired.
        /// </summary>
        protected override IEnumerator Initialize()
        {
            yield return _view.DoInitialize();
            _view.activeLsit = ListType.FRIEND;
            // The pending-tab alert mark reflects the global newFriendAccept flag. OnListUpdate
            // reads it again on every update.
            _view.pendingExclamation = SingletonObject<GameData>.Instance.newFriendAccept;
            CalbeTia.Manager.HeaderManager.controller.headerVisible = true;
            _tabController = GetComponent<GUITabController>();
            _tabController.onClickTab += OnClickTab;

            // Each popup is awaited in turn, so its field is assigned before the next line that
            // uses it.
            yield return CreatePopup<FriendDetailController>("Friend/FriendDetail");
            yield return CreatePopup<FriendConfirmView>("Friend/FriendConfirm");
            yield return CreatePopup<FriendSearchView>("Friend/FriendSearch");
            yield return CreatePopup<FriendResultView>("Friend/FriendResult");
            yield return CreatePopup<FriendFilterView>("Friend/FriendFilter");

            // The detail popup reuses the shared confirm popup and has none of its own.
            _detailController.SetConfirm(_confirmView);

            _searchView.AddListnerCopy(OnClickCopy);
            _searchView.AddListnerSearch(OnClickIdSearch);

            // If the friend response has not arrived yet, _model.friend may be null. CreateColumn
            // then just returns and clears _isUpdating, and the rows come from SetColumnInitialize
            // or OnListUpdate instead.
            yield return CreateColumn(_model.friend, ListType.FRIEND);

            _view.AddListenerRefine(OnClickRefineButton);
            _view.AddListenerSort(OnClickSortButton);
            _view.AddListenerAllReject(OnClickAllRejectButton);
            _view.AddListenerAllApproval(OnClickAllApprovalButton);
            _view.AddListenerIdSearch(OnClickIdSearchButton);
            _view.AddListenerListUpdate(OnClickListUpdateButton);
            _view.AddListenerTwitter(OnClickTwitterButton);
            _view.AddListenerLINE(OnClickLINEButton);

            // All four lists start out ordered by last login.
            _model.SetFilterType(ListType.FRIEND, FilterType.LAST_LOGIN);
            _model.SetFilterType(ListType.PENDING, FilterType.LAST_LOGIN);
            _model.SetFilterType(ListType.REQUEST, FilterType.LAST_LOGIN);
            _model.SetFilterType(ListType.SEARCH, FilterType.LAST_LOGIN);

            _model.delayUpdate = false;

            SoundManager.ChangeBGM(SoundConfigure.GetCommonBgmId(BgmId.ID_00006_FORMATION), 0, 1);
            yield return null;
        }

        /// <summary>
        /// Switches the music back to the home track. Initialize switched it to the formation
        /// track.
        /// </summary>
        void OnClickMenuClose()
        {
            SoundManager.ChangeBGM(SoundConfigure.GetCommonBgmId(BgmId.ID_00002_HOME), 0, 1);
        }

        /// <summary>
        /// Polls once per frame, at the end of the frame, until the main view reports that its
        /// initialization is done.
        /// </summary>
        IEnumerator WaitViewInitialize()
        {
            while (!_view.isInit)
            {
                yield return new WaitForEndOfFrame();
            }
            yield return null;
        }

        /// <summary>
        /// The delayed first-load path. It waits for the view, writes the friend count, then builds
        /// the friend rows from the model's unsorted friend list.
        /// </summary>
        IEnumerator SetColumnInitialize()
        {
            yield return WaitViewInitialize();
            UpdateListNumText(ListType.FRIEND);
            yield return CreateColumn(_model.friend, ListType.FRIEND);
            yield return null;
        }

        /// <summary>
        /// The type and columns arguments are not used. The method rebuilds whatever tab is active
        /// now from the model's sorted copy. It also refreshes the pending mark, the filter-button
        /// sprite and the count label. Row creation runs as a separate coroutine, so it finishes
        /// after this call returns.
        /// </summary>
        void OnListUpdate(ListType type, Dictionary<string, FriendColumnData> columns)
        {
            var activeLst = (ListType)_tabController.GetActiveTab();
            _view.pendingExclamation = SingletonObject<GameData>.Instance.newFriendAccept;
            _view.SetRefineSpriteState(_filterView.GetFilterBtnSprite(_model.GetFilterType(activeLst)));
            UpdateListNumText(activeLst);
            StartCoroutine(CreateColumn(SortList(activeLst), activeLst));
        }

        /// <summary>
        /// Writes a "count/max" label for the given list; for example, 12 friends with a cap of 50
        /// gives "12/50". INVITE and any other value change nothing.
        /// </summary>
        void UpdateListNumText(ListType type)
        {
            switch (type)
            {
                case ListType.FRIEND:
                    _view.friendNum = _model.friendNum + "/" + _model.maxFriend;
                    break;
                case ListType.REQUEST:
                    _view.applyingNum = _model.requestNum + "/" + _model.maxRequest;
                    break;
                case ListType.PENDING:
                    _view.pendingNum = _model.pendingNum + "/" + _model.maxPending;
                    break;
                // The search tab shows the friend count, not a search count. It is wrapped in bold
                // tags once the cap is reached, so 50 of 50 gives "<b>50/50</b>".
                case ListType.SEARCH:
                    string start = string.Empty;
                    string end = string.Empty;
                    if (_model.friendNum >= _model.maxFriend)
                    {
                        start = "<b>";
                        end = "</b>";
                    }
                    _view.searchNum = start + _model.friendNum + "/" + _model.maxFriend + end;
                    break;
            }
        }

        /// <summary>
        /// Replaces every column of one list (an empty dictionary leaves it empty). A null dictionary
        /// returns at once and still clears _isUpdating, so the refresh button is released.
        /// </summary>
        IEnumerator CreateColumn(Dictionary<string, FriendColumnData> columns, ListType type)
        {
            if (columns == null)
            {
                _isUpdating = false;
                yield break;
            }

            // All rows of this list type are removed first, so an empty dictionary leaves the tab
            // empty.
            _view.AllRemoveColumn(type);

            // Enumeration order is the insertion order of the dictionary, and SortList relies on
            // that to carry the chosen order into the rows.
            foreach (var data in columns.Values)
            {
                var column = Instantiate(_columnPrefab);
                var columnView = column.GetComponent<FriendColumnView>();
                // Each row is fully initialized before its listeners and data are set, and one row
                // is built per frame step while a row's initialization is pending.
                yield return columnView.DoInitialize();
                columnView.AddListenerGarden(OnClickGardenButton);
                columnView.AddListenerDetail(OnClickDetailButton);
                columnView.AddListenerRemove(OnClickRmoveButton);
                columnView.AddListenerReject(OnClickRejectButton);
                columnView.AddListenerApproval(OnClickApprovalButton);
                columnView.AddListenerCancel(OnClickReqCancelButton);
                columnView.AddListenerRequest(OnClickRequestButton);
                columnView.SetData(data);
                // The row is placed by the type stored in its own data, not by the type argument.
                _view.SetColumn(data.type, data.userId, column);
            }
            _isUpdating = false;
        }

        /// <summary>
        /// The tab index is cast straight to ListType. FRIEND, REQUEST and PENDING fetch their
        /// lists. SEARCH sends a search with an empty ID. INVITE and any other index only switch
        /// the tab and do not change the view's active list.
        /// </summary>
        void OnClickTab(int index)
        {
            switch ((ListType)index)
            {
                case ListType.FRIEND:
                case ListType.REQUEST:
                case ListType.PENDING:
                    _view.activeLsit = (ListType)index;
                    _model.SendFriendList((ListType)index);
                    break;
                case ListType.SEARCH:
                    _view.activeLsit = (ListType)index;
                    _model.SendFriendSearch(string.Empty);
                    break;
                case ListType.INVITE:
                default:
                    break;
            }
        }

        /// <summary>
        /// Asks whether to visit the user's garden. The same confirm popup serves every row action;
        /// only the data and the ConfirmType set before it is shown differ.
        /// </summary>
        void OnClickGardenButton(object data)
        {
            var column = (FriendColumnData)data;
            _confirmView.SetData(column);
            _confirmView.AddListenerNo(OnClickConfirmNo);
            _confirmView.AddListenerYes(OnClickConfirmYes);
            _confirmView.SetConfirmType(ConfirmType.GARDEN);
            _confirmView.visible = true;
        }

        /// <summary>
        /// The portrait download starts first but finishes later, so the panel is shown and filled
        /// at once and the portrait appears when LoadDetailAsset completes.
        /// </summary>
        void OnClickDetailButton(object data)
        {
            var column = (FriendColumnData)data;
            StartCoroutine(LoadDetailAsset(column));

            // Subscribes only when no handler is set, which keeps repeated opens from stacking
            // handlers. OnClickConfirmYes removes the handler again after each confirmation.
            if (_detailController.onConfirmYes == null)
                _detailController.onConfirmYes += OnClickConfirmYes;

            _detailController.visible = true;
            _detailController.SetData(column);
            _detailController.UpdateView();
        }

        /// <summary>
        /// Downloads the character bundle for the entry's hotokeId, then loads the portrait into
        /// the detail popup.
        /// </summary>
        IEnumerator LoadDetailAsset(FriendColumnData data)
        {
            var assets = new string[] { AssetbundleID.CHARACTER_COMMON(data.hotokeId) };
            yield return StartCoroutine(AssetBundleManager.DownloadAssetBundles(assets));
            _detailController.LoadHotokePortrait();
            yield return null;
        }

        void OnClickRmoveButton(object data)
        {
            var column = (FriendColumnData)data;
            _confirmView.SetData(column);
            _confirmView.AddListenerNo(OnClickConfirmNo);
            _confirmView.AddListenerYes(OnClickConfirmYes);
            _confirmView.SetConfirmType(ConfirmType.REMOVE);
            _confirmView.visible = true;
        }

        void OnClickRejectButton(object data)
        {
            var column = (FriendColumnData)data;
            _confirmView.SetData(column);
            _confirmView.AddListenerNo(OnClickConfirmNo);
            _confirmView.AddListenerYes(OnClickConfirmYes);
            _confirmView.SetConfirmType(ConfirmType.REJECT);
            _confirmView.visible = true;
        }

        void OnClickApprovalButton(object data)
        {
            var column = (FriendColumnData)data;
            _confirmView.SetData(column);
            _confirmView.AddListenerNo(OnClickConfirmNo);
            _confirmView.AddListenerYes(OnClickConfirmYes);
            _confirmView.SetConfirmType(ConfirmType.APPROVAL);
            _confirmView.visible = true;
        }

        void OnClickReqCancelButton(object data)
        {
            var column = (FriendColumnData)data;
            _confirmView.SetData(column);
            _confirmView.AddListenerNo(OnClickConfirmNo);
            _confirmView.AddListenerYes(OnClickConfirmYes);
            _confirmView.SetConfirmType(ConfirmType.CANCEL);
            _confirmView.visible = true;
        }

        void OnClickRequestButton(object data)
        {
            var column = (FriendColumnData)data;
            _confirmView.SetData(column);
            _confirmView.AddListenerNo(OnClickConfirmNo);
            _confirmView.AddListenerYes(OnClickConfirmYes);
            _confirmView.SetConfirmType(ConfirmType.REQUEST);
            _confirmView.visible = true;
        }

        /// <summary>
        /// Each press subscribes OnClickFilterDecision again and does not unsubscribe it.
        /// </summary>
        void OnClickRefineButton(object data)
        {
            _filterView.onClickDecision += OnClickFilterDecision;
            _filterView.visible = true;
        }

        /// <summary>
        /// The button passes its SortType as the event data. The new order is stored for the active
        /// tab and applied at once.
        /// </summary>
        void OnClickSortButton(object data)
        {
            var sortType = (SortType)data;
            var tab = (ListType)_tabController.GetActiveTab();
            _model.SetSortType(tab, sortType);
            OnListUpdate(tab, SortList(tab));
        }

        /// <summary>
        /// Stores the chosen filter for the active tab and redraws it.
        /// </summary>
        void OnClickFilterDecision(FilterType active)
        {
            var selectTab = (ListType)_tabController.GetActiveTab();
            _model.SetFilterType(selectTab, active);
            OnListUpdate(selectTab, SortList(selectTab));
        }

        void OnClickFilterSort(SortType sortType)
        {

        }

        /// <summary>
        /// Returns a new dictionary whose insertion order is the requested order. For example,
        /// DESCENDING with LEVEL and user levels 3, 10 and 7 yields 10, 7, 3. A list type the model
        /// does not know gives a warning and null. A sort or filter type with no branch here
        /// returns the model's own dictionary unchanged.
        /// </summary>
        Dictionary<string, FriendColumnData> SortList(ListType listType)
        {
            var columns = _model.GetList(listType);
            if (columns == null)
            {
                Debug.LogWarning("ソート不可 追加されたリストタイプ => " + listType);
                return null;
            }

            var filterType = _model.GetFilterType(listType);
            var sortType = _model.GetSortType(listType);
            Dictionary<string, FriendColumnData> dic = null;

            IOrderedEnumerable<KeyValuePair<string, FriendColumnData>> orderedList = null;

            if (sortType == SortType.ASCENDING)
            {
                if (filterType == FilterType.LAST_LOGIN)
                    orderedList = columns.OrderBy(a => a.Value.span);
                else if (filterType == FilterType.LEVEL)
                    orderedList = columns.OrderBy(a => a.Value.userLevel);
                else if (filterType == FilterType.FRIEND_TERM)
                    orderedList = columns.OrderBy(a => a.Value.createdAt);
            }
            else if (sortType == SortType.DESCENDING)
            {
                if (filterType == FilterType.LAST_LOGIN)
                    orderedList = columns.OrderByDescending(a => a.Value.span);
                else if (filterType == FilterType.LEVEL)
                    orderedList = columns.OrderByDescending(a => a.Value.userLevel);
                else if (filterType == FilterType.FRIEND_TERM)
                    orderedList = columns.OrderByDescending(a => a.Value.createdAt);
            }

            if (orderedList != null)
            {
                // ToDictionary runs the ordered query and fills the new dictionary in that order.
                dic = orderedList.ToDictionary(x => x.Key, x => x.Value);
            }
            else
            {
                return columns;
            }
            return dic;
        }

        /// <summary>
        /// Does nothing when there are no pending requests. Otherwise it shows a confirm popup with
        /// the pending count. Unlike the row actions, no No listener is added here.
        /// </summary>
        void OnClickAllRejectButton(object data)
        {
            if (_model.pendingNum == 0)
                return;

            _confirmView.AddListenerYes(OnClickConfirmYes);
            _confirmView.SetData(_model.pendingNum);
            _confirmView.SetConfirmType(ConfirmType.ALL_REJECT);
            _confirmView.visible = true;
        }

        void OnClickAllApprovalButton(object data)
        {
            if (_model.pendingNum == 0)
                return;

            _confirmView.AddListenerYes(OnClickConfirmYes);
            _confirmView.SetData(_model.pendingNum);
            _confirmView.SetConfirmType(ConfirmType.ALL_APPROVAL);
            _confirmView.visible = true;
        }

        /// <summary>
        /// The ID search popup cannot open while a model request is waiting for its reply.
        /// </summary>
        void OnClickIdSearchButton(object data)
        {
            if (_model.waitResponse)
                return;

            _searchView.visible = true;
        }

        /// <summary>
        /// Ignored while a request is waiting or while rows are still being rebuilt. The empty-ID
        /// search then refreshes the search results.
        /// </summary>
        void OnClickListUpdateButton(object data)
        {
            if (_model.waitResponse
             || _isUpdating
             )
                return;

            _isUpdating = true;
            _model.SendFriendSearch(string.Empty);
        }

        void OnClickTwitterButton(object data)
        {

        }

        void OnClickLINEButton(object data)
        {

        }

        /// <summary>
        /// Runs for Yes in both the confirm popup and the detail popup. The detail handler is
        /// removed first, so the next detail open can subscribe again. For the two batch cases, the
        /// pending keys are copied into a new list, so later removals from pending do not change
        /// the IDs that were sent.
        /// </summary>
        void OnClickConfirmYes(ConfirmType type, object data)
        {
            _detailController.onConfirmYes -= OnClickConfirmYes;
            switch (type)
            {
                case ConfirmType.REMOVE:
                    var fColumn = (FriendColumnData)data;
                    _model.SendFriendRemove(fColumn.userId);
                    break;
                case ConfirmType.ALL_APPROVAL:
                    var appleUserIds = new List<string>(_model.pending.Keys);
                    _model.SendFriendAllAccept(appleUserIds);
                    break;
                case ConfirmType.ALL_REJECT:
                    var rejectUserIds = new List<string>(_model.pending.Keys);
                    _model.SendFriendAllDeny(rejectUserIds);
                    break;
                case ConfirmType.APPROVAL:
                    var aColumn = (FriendColumnData)data;
                    _model.SendFriendAccept(aColumn.userId);
                    break;
                case ConfirmType.CANCEL:
                    var cColumn = (FriendColumnData)data;
                    _model.SendFriendReqCancel(cColumn.userId);
                    break;
                case ConfirmType.GARDEN:
                    OtherUserGardenVisit((FriendColumnData)data);
                    break;
                case ConfirmType.REJECT:
                    var rColumn = (FriendColumnData)data;
                    _model.SendFriendDeny(rColumn.userId);
                    break;
                case ConfirmType.REQUEST:
                    var cRColumn = (FriendColumnData)data;
                    _model.SendFriendRequest(cRColumn.userId);
                    break;
            }
        }

        void OnClickConfirmNo(ConfirmType type, object data)
        {

        }

        /// <summary>
        /// The visited user is stored in the shared singleton before the scene change starts.
        /// </summary>
        void OtherUserGardenVisit(FriendColumnData data)
        {
            SingletonObject<VisitUserData>.Instance.visitUser = data.otherUser;
            CalbeTia.Manager.SceneSystemManager.ChangeScene(SceneID.GARDEN);
        }

        /// <summary>
        /// Searching for the player's own stored login ID shows the self-ID message and sends no
        /// request.
        /// </summary>
        void OnClickIdSearch(object data)
        {
            var id = (string)data;

            if (id == LoginPlayerPrefs.LoadLoginData().id)
            {
                _resultView.SetResultData(ResultType.ID_CONFIRM, MessageType.ID_CONFIRM_SELF_ID);
                _resultView.visible = true;
            }
            else
            {
                _model.SendFriendSearch(id);
            }
        }

        /// <summary>
        /// Logs the ID and puts it on the system clipboard.
        /// </summary>
        void OnClickCopy(object data)
        {
            var id = (string)data;
            UnityEngine.Debug.Log("copy id => " + id);
            Clipboard.SetText(id);
        }

        /// <summary>
        /// Destroys every popup created by CreatePopup and empties the list. The row instances are
        /// children of the view and are not handled here.
        /// </summary>
        protected override void Release()
        {
            foreach (var popup in _popupList)
            {
                DestroyObject(popup);
            }
            _popupList.Clear();
        }
    }
}
