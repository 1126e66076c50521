/*
 * Holds the client-side state behind the friend screens: four lists of users (friends, pending,
 * requests, search results) keyed by user_id, the server limits for three of them, and a filter
 * and sort choice for each list. Each Send method posts one protocol request and sets
 * _waitResponse. Any Send call made while that flag is set returns without sending, so only one
 * request is outstanding, and the matching Receive handler clears the flag. Responses are stored
 * as dictionaries and announced through the list-update action and through per-operation actions
 * that listeners subscribe to. Pending-list changes also refresh GameData.newFriendAccept and the
 * header's DisplayBook indicator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using CalbeTia.MVC;
using CalbeTia.Manager;
using CalbeTia.Object;
using Brasatia.Common;
using Brasatia.Protocol.DataFormat.Common;
using Brasatia.Protocol.Friend.Accept;
using Brasatia.Protocol.Friend.Cancelrequest;
using Brasatia.Protocol.Friend.Deny;
using Brasatia.Protocol.Friend.Dissolve;
using Brasatia.Protocol.Friend.List;
using Brasatia.Protocol.Friend.Request;
using Brasatia.Protocol.Friend.Search;

namespace Brasatia.Friend
{
    /// <summary>
    ///  フレンドモデル
    /// </summary>
    public class FriendModel : BrasatiaModelBase
    {
        /// <summary>
        /// Set by every Send method and cleared by every Receive handler. While it is true, further
        /// Send calls are dropped, and callers can poll it through waitResponse.
        /// </summary>
        private bool _waitResponse = false;
        /// <summary>
        /// When true and a coroutine has been supplied, SaveResponseFriend drains that coroutine
        /// instead of firing _onListUpdate. When true with no coroutine, no one is notified. When
        /// false, listeners get the new list directly.
        /// </summary>
        private bool _delayUpdate = false;
        /// <summary>
        /// User id from the latest single-user request. The response handlers match it against each
        /// result's user_id so that only that user's entry fires a callback.
        /// </summary>
        private string _tgtUserId = null;
        /// <summary>
        /// Stored by SendFriendAllAccept and SendFriendAllDeny. The shown handlers do not read it.
        /// </summary>
        private List<string> _tgtUserIds = null;
        /// <summary>
        /// List type requested by the latest SendFriendList. SaveResponseFriend switches on this
        /// value to pick the dictionary that the response replaces.
        /// </summary>
        private ListType _friendType = ListType.NOTHING;
        /// <summary>
        /// Copied from respData.limit when a list of that type arrives; it stays 0 until then.
        /// </summary>
        private int _maxFriend = 0;
        private int _maxPending = 0;
        private int _maxRequest = 0;

        /// <summary>
        /// Each dictionary is null until its first response arrives, and every later response
        /// replaces it wholesale. Keys are user_id.
        /// </summary>
        private Dictionary<string, FriendColumnData> _friend = null;
        private Dictionary<string, FriendColumnData> _pending = null;
        private Dictionary<string, FriendColumnData> _request = null;
        private Dictionary<string, FriendColumnData> _search = null;

        /// <summary>
        /// Each action starts as an empty lambda, so it can be invoked without a null check.
        /// Removing every added listener with -= leaves that lambda in place.
        /// </summary>
        private Action<ListType, Dictionary<string, FriendColumnData>> _onListUpdate = (ListType t, Dictionary<string, FriendColumnData> l) => { };
        private Action<ResponseFriendDissolveResults> _onFriendRemove = (ResponseFriendDissolveResults _) => { };
        private Action<ResponseFriendRequestResults> _onFriendRequest = (ResponseFriendRequestResults _) => { };
        private Action<ResponseFriendCancelrequestResults> _onFriendReqCancel = (ResponseFriendCancelrequestResults _) => { };
        private Action<List<ResponseFriendAcceptResults>> _onFriendAccept = (List<ResponseFriendAcceptResults> _) => { };
        private Action<List<ResponseFriendDenyResults>> _onFriendDeny = (List<ResponseFriendDenyResults> _) => { };
        /// <summary>
        /// Optional coroutine set by AddListenerUpdateListDelay. It is only stepped inside
        /// SaveResponseFriend, and only while _delayUpdate is true.
        /// </summary>
        private IEnumerator _onListUpdateDelay = null;

        /// <summary>
        /// Filter for each list, NOTHING by default. The model only stores these values and never
        /// applies them to the dictionaries.
        /// </summary>
        private FilterType _friendFilter = FilterType.NOTHING;
        private FilterType _pendingFilter = FilterType.NOTHING;
        private FilterType _requestFilter = FilterType.NOTHING;
        private FilterType _searchFilter = FilterType.NOTHING;

        /// <summary>
        /// Sort for each list, DESCENDING by default. Like the filters, these are stored here and
        /// applied elsewhere.
        /// </summary>
        private SortType _friendSort = SortType.DESCENDING;
        private SortType _pendingSort = SortType.DESCENDING;
        private SortType _requestSort = SortType.DESCENDING;
        private SortType _searchSort = SortType.DESCENDING;

        /// <summary>
        /// 待機解除
        /// </summary>
        public bool waitResponse
        {
            // True from an accepted Send call until its response handler finishes.
            get { return _waitResponse; }
        }

        /// <summary>
        /// リスト更新アクションにリスナーを追加するコルーチンの遅延処理を送る
        /// </summary>
        /// <param name="listener"></param>
        public void AddListenerUpdateListDelay(IEnumerator listener)
        {
            // Replaces any earlier coroutine rather than chaining to it.
            _onListUpdateDelay = listener;
        }

        /// <summary>
        /// リスト更新の遅延
        /// </summary>
        public bool delayUpdate { set { _delayUpdate = value; } }

        /// <summary>
        /// ターゲットスクリーンのユーザID
        /// </summary>
        public string targetId
        {
            // Not changed by the bulk accept or deny sends, so after one of those it still holds
            // the previous single-user id.
            get { return _tgtUserId; }
        }

        public int maxFriend
        {
            get { return _maxFriend; }
        }

        public int maxPending
        {
            get { return _maxPending; }
        }

        public int maxRequest
        {
            get { return _maxRequest; }
        }

        public Dictionary<string, FriendColumnData> friend
        {
            get { return _friend; }
        }

        public Dictionary<string, FriendColumnData> pending
        {
            get { return _pending; }
        }

        public Dictionary<string, FriendColumnData> request
        {
            get { return _request; }
        }

        public Dictionary<string, FriendColumnData> search
        {
            get { return _search; }
        }

        public int friendNum
        {
            // A list that has not loaded yet (null) counts as 0.
            get { return (_friend == null) ? 0 : _friend.Count; }
        }

        public int pendingNum
        {
            get { return (_pending == null) ? 0 : _pending.Count; }
        }

        public int requestNum
        {
            get { return (_request == null) ? 0 : _request.Count; }
        }

        public int searchNum
        {
            get { return (_search == null) ? 0 : _search.Count; }
        }

        /// <summary>
        /// Returns null for NOTHING or any other unmatched type, and also for a list whose response
        /// has not arrived yet.
        /// </summary>
        public Dictionary<string, FriendColumnData> GetList(ListType listType)
        {
            Dictionary<string, FriendColumnData> returnList = null;

            switch (listType)
            {
                case ListType.FRIEND:
                    returnList = friend;
                    break;

                case ListType.PENDING:
                    returnList = pending;
                    break;

                case ListType.REQUEST:
                    returnList = request;
                    break;

                case ListType.SEARCH:
                    returnList = search;
                    break;
            }
            return returnList;
        }

        ///////////////////
        // リスナー追加・削除  //
        ///////////////////
        /// <summary>
        /// リスト更新アクションにリスナーを追加する
        /// </summary>
        /// <param name="action"> リスナー</param>
        public void AddListenerUpdateList(Action<ListType, Dictionary<string, FriendColumnData>> action)
        {
            // Delegates are multicast, so adding the same method twice makes it run twice on each
            // update.
            _onListUpdate += action;
        }

        /// <summary>
        ///  リスト更新アクションリスナーを削除する
        /// </summary>
        /// <param name="action"> リスナー</param>
        public void RemoveListenerUpdateList(Action<ListType, Dictionary<string, FriendColumnData>> action)
        {
            // Removing a delegate that was never added leaves the action unchanged.
            _onListUpdate -= action;
        }

        /// <summary>
        /// フレンド削除アクションにリスナーを追加する
        /// </summary>
        /// <param name="action">リスナー</param>
        public void AddListenerFriendRemove(Action<ResponseFriendDissolveResults> action)
        {
            _onFriendRemove += action;
        }

        /// <summary>
        /// フレンド削除アクションにリスナーを削除する
        /// </summary>
        /// <param name="action"> リスナー</param>
        public void RemoveListenerFriendRemove(Action<ResponseFriendDissolveResults> action)
        {
            _onFriendRemove -= action;
        }

        /// <summary>
        /// フレンドリクエストアクションにリスナーを追加する
        /// </summary>
        /// <param name="action"> リスナー</param>
        public void AddListenerFriendRequest(Action<ResponseFriendRequestResults> action)
        {
            _onFriendRequest += action;
        }

        /// <summary>
        /// フレンドリクエストアクションにリスナーを削除する
        /// </summary>
        /// <param name="action"> リスナー</param>
        public void RemoveListenerFriendRequest(Action<ResponseFriendRequestResults> action)
        {
            _onFriendRequest -= action;
        }

        /// <summary>
        /// フレンドリクエストキャンセルアクションにリスナーを追加する
        /// </summary>
        /// <param name="action"> リスナー</param>
        public void AddListenerFriendReqCancel(Action<ResponseFriendCancelrequestResults> action)
        {
            _onFriendReqCancel += action;
        }

        /// <summary>
        /// フレンドリクエストキャンセルアクションにリスナーを削除する
        /// </summary>
        /// <param name="action">リスナー</param>
        public void RemoveListenerFriendReqCancel(Action<ResponseFriendCancelrequestResults> action)
        {
            _onFriendReqCancel -= action;
        }

        /// <summary>
        /// フレンド承認アクションにリスナーを追加する
        /// </summary>
        /// <param name="action">リスナー</param>
        public void AddListenerFriendAccept(Action<List<ResponseFriendAcceptResults>> action)
        {
            _onFriendAccept += action;
        }

        /// <summary>
        /// フレンド承認アクションにリスナーを削除する
        /// </summary>
        /// <param name="action">リスナー</param>
        public void RemoveListenerFriendAccept(Action<List<ResponseFriendAcceptResults>> action)
        {
            _onFriendAccept -= action;
        }

        /// <summary>
        /// フレンド拒否アクションにリスナーを追加する
        /// </summary>
        /// <param name="action">リスナー</param>
        public void AddListenerFriendDeny(Action<List<ResponseFriendDenyResults>> action)
        {
            _onFriendDeny += action;
        }

        /// <summary>
        /// フレンド拒否アクションにリスナーを削除する
        /// </summary>
        /// <param name="action">リスナー</param>
        public void RemoveListenerFriendDeny(Action<List<ResponseFriendDenyResults>> action)
        {
            _onFriendDeny -= action;
        }

        //////////////////
        // フィルタリング  //
        //////////////////
        /// <summary>
        /// フレンドリストフィルターを返す
        /// </summary>
        public FilterType friendFilter
        {
            get { return _friendFilter; }
            set { _friendFilter = value; }
        }

        /// <summary>
        /// フレンド承認リストフィルターを返す
        /// </summary>
        public FilterType pendingFilter
        {
            get { return _pendingFilter; }
            set { _pendingFilter = value; }
        }

        /// <summary>
        /// フレンド申請リストフィルターを返す
        /// </summary>
        public FilterType requestFilter
        {
            get { return _requestFilter; }
            set { _requestFilter = value; }
        }

        /// <summary>
        /// フレンド検索リストフィルターを返す
        /// </summary>
        public FilterType searchFilter
        {
            get { return _searchFilter; }
            set { 	_searchFilter = value; }
        }

        /// <summary>
        /// 指定のリストのフィルターを返す
        /// </summary>
        /// <param name="listType">リストのタイプ</param>
        public FilterType GetFilterType(ListType listType)
        {
            // Types outside the four lists fall through to NOTHING.
            FilterType result = FilterType.NOTHING;

            switch (listType)
            {
                case ListType.FRIEND:
                    result = _friendFilter;
                    break;

                case ListType.PENDING:
                    result = _pendingFilter;
                    break;

                case ListType.REQUEST:
                    result = _requestFilter;
                    break;

                case ListType.SEARCH:
                    result = _searchFilter;
                    break;
            }
            return result;
        }

        /// <summary>
        /// 指定のリストのフィルターをセットする
        /// </summary>
        /// <param name="list">リストのタイプ</param>
        public void SetFilterType(ListType list, FilterType filter)
        {
            // Types outside the four lists are ignored, and no filter changes.
            switch (list)
            {
                case ListType.FRIEND:
                    _friendFilter = filter;
                    break;

                case ListType.PENDING:
                    _pendingFilter = filter;
                    break;

                case ListType.REQUEST:
                    _requestFilter = filter;
                    break;

                case ListType.SEARCH:
                    _searchFilter = filter;
                    break;
            }
        }

        //////////////
        // ソート  ////
        /////////////
        /// <summary>
        /// フレンド表示ソートを返す
        /// </summary>
        public SortType friendSort
        {
            get { return _friendSort; }
            set { _friendSort = value; }
        }

        /// <summary>
        /// 承認待ち表示ソートを返す
        /// </summary>
        public SortType pendingSort
        {
            get { return _pendingSort; }
            set { _pendingSort = value; }
        }

        /// <summary>
        /// 申請中一覧表示ソートを返す
        /// </summary>
        public SortType requestSort
        {
            get { return _requestSort; }
            set { _requestSort = value; }
        }
        /// <summary>
        /// 検索結果表示ソートを返す
        /// </summary>
        public SortType searchSort
        {
            get { return _searchSort; }
            set { _searchSort = value; }
        }

        /// <summary>
        /// 指定のリストの表示ソートを返す
        /// </summary>
        /// <param name="listType">リストのタイプ</param>
        public SortType GetSortType(ListType listType)
        {
            // Types outside the four lists fall back to DESCENDING, the same value every list
            // starts with.
            SortType result = SortType.DESCENDING;

            switch (listType)
            {
                case ListType.FRIEND:
                    result = _friendSort;
                    break;

                case ListType.PENDING:
                    result = _pendingSort;
                    break;

                case ListType.REQUEST:
                    result = _requestSort;
                    break;

                case ListType.SEARCH:
                    result = _searchSort;
                    break;
            }
            return result;
        }

        /// <summary>
        ///  指定のリストのソートをセットする
        /// </summary>
        /// <param name="list">リストのタイプ</param>
        public void SetSortType(ListType list, SortType sort)
        {
            switch (list)
            {
                case ListType.FRIEND:
                    _friendSort = sort;
                    break;

                case ListType.PENDING:
                    _pendingSort = sort;
                    break;

                case ListType.REQUEST:
                    _requestSort = sort;
                    break;

                case ListType.SEARCH:
                    _searchSort = sort;
                    break;
            }
        }


        ////////////////////
        // レスポンス処理  ////
        ///////////////////
        private void ReceiveResponseFriend(CalbeTia.CommunicationProtocol.ResponseCommon<ResponseFriendList> response)
        {
            // Callback for SendFriendList. The result is stored under the list type recorded when
            // the request was sent, not under any type read from the response.
            SaveResponseFriend(response.data.result);
            // Cleared only after saving, so listeners invoked during SaveResponseFriend still see
            // waitResponse as true.
            _waitResponse = false;
        }

        private void ReceiveResponseFriendSearch(CalbeTia.CommunicationProtocol.ResponseCommon<ResponseFriendSearch> response)
        {
            // Search responses always go to _search, whatever _friendType holds.
            SaveResponseSarch(response.data.result.users);
            _waitResponse = false;
        }
        private void ReceiveResponseFriendRequest(CalbeTia.CommunicationProtocol.ResponseCommon<ResponseFriendRequest> response)
        {
            // Only the entry whose user_id equals _tgtUserId triggers callbacks, and the loop
            // stops at the first match. With no match, no listener runs, but the wait flag is
            // still cleared. _search is re-announced as it is; this handler does not change it.
            foreach (ResponseFriendRequestResults resp in response.data.result.results)
            {
                if (resp.user_id == _tgtUserId)
                {
                    _onFriendRequest(resp);
                    _onListUpdate(ListType.SEARCH, _search);
                    break;
                }
            }
            _waitResponse = false;
        }

        private void ReceiveResponseFriendRemove(CalbeTia.CommunicationProtocol.ResponseCommon<ResponseFriendDissolve> response)
        {
            // Same matching as the request handler, but it announces _friend. That list is passed
            // unchanged; any removal is left to the _onFriendRemove listeners.
            foreach (ResponseFriendDissolveResults resp in response.data.result.results)
            {
                if (resp.user_id == _tgtUserId)
                {
                    _onFriendRemove(resp);
                    _onListUpdate(ListType.FRIEND, _friend);
                    break;
                }
            }
            _waitResponse = false;
        }

        private void ReceiveResponseFriendCancelrequest(CalbeTia.CommunicationProtocol.ResponseCommon<ResponseFriendCancelrequest> response)
        {
            // Same matching again, followed by re-announcing _request as it stands.
            foreach (ResponseFriendCancelrequestResults resp in response.data.result.results)
            {
                if (resp.user_id == _tgtUserId)
                {
                    _onFriendReqCancel(resp);
                    _onListUpdate(ListType.REQUEST, _request);
                    break;
                }
            }
            _waitResponse = false;
        }

        private void ReceiveResponseFriendAccept(CalbeTia.CommunicationProtocol.ResponseCommon<ResponseFriendAccept> response)
        {
            // Unlike the single-target handlers, the whole results list goes to the listeners.
            // This is why single and bulk accepts can share this handler.
            _onFriendAccept(response.data.result.results);
            // Recomputed from _pending after the listeners run, so it reflects whatever they left
            // in that dictionary. For example, 2 entries give true and 0 give false.
            SingletonObject<GameData>.Instance.newFriendAccept = (0 < _pending.Count) ? true : false;
            // The header indicator always mirrors the flag that was just set.
            HeaderManager.controller.DisplayBook(SingletonObject<GameData>.Instance.newFriendAccept);
            // Fired after the header update, so list listeners see the indicator already
            // refreshed.
            _onListUpdate(ListType.PENDING, _pending);
            _waitResponse = false;
        }

        private void ReceiveResponseFriendDeny(CalbeTia.CommunicationProtocol.ResponseCommon<ResponseFriendDeny> response)
        {
            // Same sequence as the accept handler: notify listeners, recompute the pending flag
            // from _pending, refresh the header, then announce the pending list.
            _onFriendDeny(response.data.result.results);
            SingletonObject<GameData>.Instance.newFriendAccept = (0 < _pending.Count) ? true : false;
            HeaderManager.controller.DisplayBook(SingletonObject<GameData>.Instance.newFriendAccept);
            _onListUpdate(ListType.PENDING, _pending);
            _waitResponse = false;
        }

        /// <summary>
        /// フレンドリストの保存
        /// </summary>
        /// <param name="respData"> レスポンス情報</param>
        private void SaveResponseFriend(ResponseFriendList respData)
        {
            List<OtherUser> userList = respData.users;
            Dictionary<string, FriendColumnData> returnData = null;

			// Only FRIEND, REQUEST and PENDING are stored. For any other _friendType nothing
			// changes, and returnData stays null.
			switch (_friendType)
            {
                case ListType.FRIEND:
                    // A duplicate user_id in the response makes ToDictionary throw before the
                    // field is assigned. The exception also skips the _waitResponse reset in
                    // ReceiveResponseFriend.
                    _friend = userList.ToDictionary(each => each.user_id, each => new FriendColumnData(_friendType, each));
                    // The server's capacity for this list, exposed through maxFriend.
                    _maxFriend = respData.limit;
                    returnData = _friend;
                    break;

                case ListType.REQUEST:
                    _request = userList.ToDictionary(each => each.user_id, each => new FriendColumnData(_friendType, each));
                    _maxRequest = respData.limit;
                    returnData = _request;
                    break;

                case ListType.PENDING:
                    _pending = userList.ToDictionary(each => each.user_id, each => new FriendColumnData(_friendType, each));
                    _maxPending = respData.limit;
                    returnData = _pending;
                    // Only the PENDING branch touches the header. The flag is true when at least
                    // one incoming request exists, so 3 entries give true and 0 give false.
                    SingletonObject<GameData>.Instance.newFriendAccept = (0 < returnData.Count) ? true : false;
                    HeaderManager.controller.DisplayBook(SingletonObject<GameData>.Instance.newFriendAccept);
                    break;
            }
            // Three cases: a coroutine with the delay on is stepped to completion here,
            // synchronously; the delay off notifies listeners; the delay on without a coroutine
            // notifies no one.
            if (_onListUpdateDelay != null && _delayUpdate)
            {
                Debug.Log("_delayUpdate = " + _delayUpdate);
                while (_onListUpdateDelay.MoveNext()) ;
			}
            else if (!_delayUpdate)
            {
                Debug.Log("_delayUpdate = " + _delayUpdate);
                // Passes _friendType with the stored list. If _friendType matched no case,
                // listeners receive null.
                _onListUpdate(_friendType, returnData);
            }

        }

        /// <summary>
        /// 検索結果リストの保存
        /// </summary>
        /// <param name="users"></param>
        public void SaveResponseSarch(List<OtherUser> users)
        {
            // Public so callers can push results directly. It replaces _search wholesale and
            // notifies at once, without looking at delayUpdate. Duplicate user_ids make
            // ToDictionary throw.
            _search = users.ToDictionary(each => each.user_id, each => new FriendColumnData(ListType.SEARCH, each));
            _onListUpdate(ListType.SEARCH, _search);
        }
        ////////////////////
        // フレンド系リクエスト  ////
        ///////////////////
        /// <summary>
        /// フレンドリスト取得要請
        /// </summary>
        /// <param name="friendType"> フレンドリストの種類を受け取る</param>
        public void SendFriendList(ListType friendType)
        {
            // 止める
            if (_waitResponse)
            {
                // A dropped call produces no callback, so the caller has to send again once
                // waitResponse is false.
                return;
            }
            _waitResponse = true;

            // リクエスト
            RequestFriendList req = new RequestFriendList();
            // The enum value is sent as its integer.
            req.type = (int)friendType;

            // Recorded before sending so ReceiveResponseFriend knows which list to fill. The wait
            // guard keeps another SendFriendList from overwriting it before the response arrives.
            _friendType = friendType;

            // 送信
            Protocol_FriendList.Send(req, ReceiveResponseFriend, true, 0);
        }

        /// <summary>
        /// フレンド検索要請
        /// </summary>
        /// <param name="userId"> 検索KWを受け取る</param>
        public void SendFriendSearch(string userId)
        {
            // 止める
            if (_waitResponse)
            {
                return;
            }
            _waitResponse = true;

            // リクエスト
            RequestFriendSearch req = new RequestFriendSearch();
            // The search key is sent as a user id.
            req.user_id = userId;

            // 送信
            Protocol_FriendSearch.Send(req, ReceiveResponseFriendSearch, true, 0);
        }

        /// <summary>
        /// Asks to befriend one user. The response is matched back to this user through _tgtUserId.
        /// </summary>
        public void SendFriendRequest(string userId)
        {
            if (_waitResponse)
            {
                return;
            }
            _waitResponse = true;
            // Stored before sending because ReceiveResponseFriendRequest needs it to pick this
            // user's result entry.
            _tgtUserId = userId;

            // リクエスト
            RequestFriendRequest req = new RequestFriendRequest();
            // The protocol takes an array, so the single id is wrapped in a one-element array.
            req.user_ids = new string[] { userId };

            //送信
            Protocol_FriendRequest.Send(req, ReceiveResponseFriendRequest, true, 0);
        }

        /// <summary>
        /// Dissolves the friendship with one user. ReceiveResponseFriendRemove then fires for the
        /// matching entry.
        /// </summary>
        public void SendFriendRemove(string userId)
        {
            if (_waitResponse)
            {
                return;
            }
            _waitResponse = true;
            // Stored for ReceiveResponseFriendRemove to match against.
            _tgtUserId = userId;

            //リクエスト
            RequestFriendDissolve req = new RequestFriendDissolve();
            req.user_ids = new string[] { userId };

            //送信
            Protocol_FriendDissolve.Send(req, ReceiveResponseFriendRemove, true, 0);
        }

        /// <summary>
        /// Withdraws a request already sent to one user. The response re-announces _request.
        /// </summary>
        public void SendFriendReqCancel(string userId)
        {
            if (_waitResponse)
            {
                return;
            }
            _waitResponse = true;
            _tgtUserId = userId;

            //リクエスト
            RequestFriendCancelrequest req = new RequestFriendCancelrequest();
            req.user_ids = new string[] { userId };

            //送信
            Protocol_FriendCancelrequest.Send(req, ReceiveResponseFriendCancelrequest, true, 0);
        }

        /// <summary>
        /// Accepts one incoming request. It shares ReceiveResponseFriendAccept with the bulk
        /// version.
        /// </summary>
        public void SendFriendAccept(string userId)
        {
            if (_waitResponse)
            {
                return;
            }
            _waitResponse = true;
            _tgtUserId = userId;

            //リクエスト
            RequestFriendAccept req = new RequestFriendAccept();
            req.user_ids = new string[] { userId };

            //送信
            Protocol_FriendAccept.Send(req, ReceiveResponseFriendAccept, true, 0);
        }

        /// <summary>
        /// Accepts several requests in one call. _tgtUserId is left untouched, which does not
        /// matter here because the accept handler does not match on it.
        /// </summary>
        public void SendFriendAllAccept(List<string> userIds)
        {
            if (_waitResponse)
            {
                return;
            }
            _waitResponse = true;
            _tgtUserIds = userIds;

            //リクエスト
            RequestFriendAccept req = new RequestFriendAccept();
            // Copies the list into a new array, so later changes to the caller's list do not
            // affect the request.
            req.user_ids = userIds.ToArray();

            //送信
            Protocol_FriendAccept.Send(req, ReceiveResponseFriendAccept, true, 0);
        }

        /// <summary>
        /// Denies one incoming request. The response goes through ReceiveResponseFriendDeny, which
        /// recomputes the pending flag.
        /// </summary>
        public void SendFriendDeny(string userId)
        {
            if (_waitResponse)
            {
                return;
            }
            _waitResponse = true;
            _tgtUserId = userId;

            //リクエスト
            RequestFriendDeny req = new RequestFriendDeny();
            req.user_ids = new string[] { userId };

            //送信
            Protocol_FriendDeny.Send(req, ReceiveResponseFriendDeny, true, 0);
        }

        /// <summary>
        /// Bulk deny, mirroring SendFriendAllAccept. It stores the ids in _tgtUserIds rather than
        /// _tgtUserId.
        /// </summary>
        public void SendFriendAllDeny(List<string> userIds)
        {
            if (_waitResponse)
            {
                return;
            }
            _waitResponse = true;
            _tgtUserIds = userIds;

            //リクエスト
            RequestFriendDeny req = new RequestFriendDeny();
            // The caller's list is copied to an array for the request.
            req.user_ids = userIds.ToArray();

            //送信
            Protocol_FriendDeny.Send(req, ReceiveResponseFriendDeny, true, 0);
        }
    }
}
