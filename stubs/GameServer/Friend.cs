// Stand-in for the game's servers: friends and their requests, the profile, and the home partner,
// answered from the users' state.
using System;
using System.Collections.Generic;
using System.Linq;
using Brasatia.Protocol.DataFormat.Common;
using Brasatia.Protocol.Friend.Accept;
using Brasatia.Protocol.Friend.Cancelrequest;
using Brasatia.Protocol.Friend.Deny;
using Brasatia.Protocol.Friend.Dissolve;
using Brasatia.Protocol.Friend.List;
using Brasatia.Protocol.Friend.Request;
using Brasatia.Protocol.Friend.Search;
using Brasatia.Protocol.Profile;
using Brasatia.Protocol.Profile.BirthdayDisplay;
using Brasatia.Protocol.Profile.Introduction;
using Brasatia.Protocol.Profile.Name;
using Brasatia.Protocol.Profile.Title;
using Brasatia.Protocol.User.FavoriteEquip;
using Brasatia.Protocol.User.Partner;

namespace GameServer
{
    public partial class UserRecord
    {
        /// <summary>The users who are this user's friends (each friendship is held on both sides).</summary>
        public List<string> friend_ids = new List<string>();
        /// <summary>The users this user has sent a friend request that is not answered yet.</summary>
        public List<string> friend_request_ids = new List<string>();
        public int birthday_display;
        public ResponseProfileStats stats = new ResponseProfileStats();
        public ResponseProfileQuest_progress quest_progress = new ResponseProfileQuest_progress();
    }

    public partial class Server
    {
        // The client's lists (Brasatia.Friend.ListType) and result codes (RespCode_FriendReq, RespCode_FriendAccept).
        const int ListFriend = 0, ListRequest = 1, ListPending = 2;
        // The other answers (cancel, deny, dissolve) have no codes of their own in the client: they use accept's.
        const int RequestSuccess = 0, RequestFriendMax = 1, RequestRequestMax = 2, RequestPendingMax = 3, RequestNoEffect = 4, RequestUserIdError = 10;
        const int FriendSuccess = 0, FriendNothing = 1, FriendSelfMax = 2, FriendTargetMax = 3;

        partial void RegisterFriendRoutes()
        {
            Route<RequestFriendList, ResponseFriendList>("/friend/list", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                var ids = req.type == ListFriend ? user.friend_ids : req.type == ListRequest ? user.friend_request_ids
                    : req.type == ListPending ? RequestsTo(user).Select(a => a.user_id).ToList() : null;
                if (ids == null)
                {
                    call.Status = StatusParams;
                    return null;
                }
                return new ResponseFriendList { users = Others(ids), limit = user.home.user.max_friend };
            });
            Route<RequestFriendSearch, ResponseFriendSearch>("/friend/search", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                // By an id: that user, if there is one; with no id: the users this one has no friendship or request with.
                var found = string.IsNullOrEmpty(req.user_id)
                    ? State.users.Where(a => a != user && !user.friend_ids.Contains(a.user_id) && !user.friend_request_ids.Contains(a.user_id) && !a.friend_request_ids.Contains(user.user_id))
                    : State.users.Where(a => a != user && a.user_id == req.user_id);
                return new ResponseFriendSearch { users = found.Select(Other).ToList() };
            });
            Route<RequestFriendRequest, ResponseFriendRequest>("/friend/request", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                return new ResponseFriendRequest
                {
                    results = EachId(req.user_ids, id => SendRequest(user, id), (id, code) => new ResponseFriendRequestResults { user_id = id, error_code = code }),
                };
            });
            Route<RequestFriendCancelrequest, ResponseFriendCancelrequest>("/friend/cancelrequest", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                return new ResponseFriendCancelrequest
                {
                    results = EachId(req.user_ids, id =>
                    {
                        var code = user.friend_request_ids.Remove(id) ? FriendSuccess : FriendNothing;
                        if (State.FindUser(id) is UserRecord target) CountRequests(target);
                        return code;
                    }, (id, code) => new ResponseFriendCancelrequestResults { user_id = id, error_code = code }),
                };
            });
            Route<RequestFriendAccept, ResponseFriendAccept>("/friend/accept", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                var results = EachId(req.user_ids, id => Accept(user, id), (id, code) => new ResponseFriendAcceptResults { user_id = id, error_code = code });
                CountRequests(user);
                return new ResponseFriendAccept { results = results };
            });
            Route<RequestFriendDeny, ResponseFriendDeny>("/friend/deny", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                var results = EachId(req.user_ids, id => State.FindUser(id)?.friend_request_ids.Remove(user.user_id) == true ? FriendSuccess : FriendNothing,
                    (id, code) => new ResponseFriendDenyResults { user_id = id, error_code = code });
                CountRequests(user);
                return new ResponseFriendDeny { results = results };
            });
            Route<RequestFriendDissolve, ResponseFriendDissolve>("/friend/dissolve", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                return new ResponseFriendDissolve
                {
                    results = EachId(req.user_ids, id =>
                    {
                        State.FindUser(id)?.friend_ids.Remove(user.user_id);
                        return user.friend_ids.Remove(id) ? FriendSuccess : FriendNothing;
                    }, (id, code) => new ResponseFriendDissolveResults { user_id = id, error_code = code }),
                };
            });
            RegisterProfileRoutes();
        }

        void RegisterProfileRoutes()
        {
            Route<RequestProfile, ResponseProfile>("/profile", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                var home = user.home.user;
                user.stats.friend_count = user.friend_ids.Count;
                return new ResponseProfile
                {
                    stats = user.stats,
                    user = new ResponseProfileUser { created_at = home.created_at, level = home.level, birthday = home.birthday, game_birthday = home.game_birthday, birthday_display = user.birthday_display },
                    mission = user.mission,
                    quest_progress = user.quest_progress,
                };
            });
            Route<RequestProfileName, ResponseProfileName>("/profile/name", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                // A name of nothing (or only spaces) is not taken: the answer says so and gives the name kept.
                var refused = string.IsNullOrWhiteSpace(req.name);
                if (!refused) user.home.user.name = req.name;
                return new ResponseProfileName { is_ngword = refused, name = user.home.user.name };
            });
            Route<RequestProfileTitle, ResponseProfileTitle>("/profile/title", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                user.home.user.title_id1 = req.title_id1;
                user.home.user.title_id2 = req.title_id2;
                return new ResponseProfileTitle();
            });
            Route<RequestProfileIntroduction, ResponseProfileIntroduction>("/profile/introduction", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                user.home.user.introduction = req.introduction ?? "";
                return new ResponseProfileIntroduction { introduction = user.home.user.introduction };
            });
            Route<RequestProfileBirthdaydisplay, ResponseProfileBirthdaydisplay>("/profile/birthdayDisplay", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                user.birthday_display = req.birthday_display;
                return new ResponseProfileBirthdaydisplay();
            });
            // The partner (position 1) and the second partner (position 2, 0 takes it off) among the user's hotoke.
            Route<RequestUserPartner, ResponseUserPartner>("/user/partner", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                var held = user.hotoke.Any(a => a.hotoke_id == req.hotoke_id);
                if (req.position == 1 ? !held : req.position != 2 || !held && req.hotoke_id != 0)
                {
                    call.Status = StatusNotFound;
                    return null;
                }
                if (req.position == 1) user.home.user.partner_id = req.hotoke_id;
                else user.home.user.sub_partner_id = req.hotoke_id;
                return new ResponseUserPartner();
            });
            // The favorite equip among the user's equips (serial 0 takes it off).
            Route<RequestUserFavoriteequip, ResponseUserFavoriteequip>("/user/favoriteEquip", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                var equip = user.equip.FirstOrDefault(a => a.serial_id == req.equip_serial_id);
                if (equip == null && req.equip_serial_id != 0)
                {
                    call.Status = StatusNotFound;
                    return null;
                }
                user.home.user.favorite_equip_serial_id = equip?.serial_id ?? 0;
                user.home.user.favorite_equip_id = equip?.equip_id ?? 0;
                return new ResponseUserFavoriteequip();
            });
        }

        /// <summary>Applies a request to each user id that it names and gives each one's result.</summary>
        static List<T> EachId<T>(string[] ids, Func<string, int> apply, Func<string, int, T> result) =>
            (ids ?? new string[0]).Select(id => result(id, apply(id))).ToList();

        /// <summary>A request from the user to another, held until the other answers it; or why it is not made.</summary>
        int SendRequest(UserRecord user, string id)
        {
            var target = State.FindUser(id);
            var code = target == null ? RequestUserIdError
                : target == user || user.friend_ids.Contains(id) || user.friend_request_ids.Contains(id) || target.friend_request_ids.Contains(user.user_id) ? RequestNoEffect
                : user.friend_ids.Count >= user.home.user.max_friend ? RequestFriendMax
                : user.friend_request_ids.Count >= user.home.user.max_friend ? RequestRequestMax
                : RequestsTo(target).Count() >= target.home.user.max_friend ? RequestPendingMax
                : RequestSuccess;
            if (code != RequestSuccess) return code;
            user.friend_request_ids.Add(id);
            CountRequests(target);
            return code;
        }

        /// <summary>Accepting another user's request makes the two friends, while both have room; a first friend starts the first-friend bonus.</summary>
        int Accept(UserRecord user, string id)
        {
            var from = State.FindUser(id);
            var code = from == null || !from.friend_request_ids.Contains(user.user_id) ? FriendNothing
                : user.friend_ids.Count >= user.home.user.max_friend ? FriendSelfMax
                : from.friend_ids.Count >= from.home.user.max_friend ? FriendTargetMax
                : FriendSuccess;
            if (code != FriendSuccess) return code;
            from.friend_request_ids.Remove(user.user_id);
            foreach (var side in new[] { user, from })
                if (side.friend_ids.Count == 0 && string.IsNullOrEmpty(side.first_friend_at)) side.first_friend_at = Stamp();
            user.friend_ids.Add(from.user_id);
            from.friend_ids.Add(user.user_id);
            return code;
        }

        /// <summary>The users who have sent this user a request that is not answered yet.</summary>
        IEnumerable<UserRecord> RequestsTo(UserRecord user) => State.users.Where(a => a.friend_request_ids.Contains(user.user_id));

        /// <summary>Home's count of the requests that wait for this user's answer.</summary>
        void CountRequests(UserRecord user) => user.home.friend_wait_accept = RequestsTo(user).Count();

        List<OtherUser> Others(IEnumerable<string> ids) => ids.Select(State.FindUser).Where(a => a != null).Select(Other).ToList();

        /// <summary>What one user is shown of another (friend lists, search, visits, helpers).</summary>
        internal static OtherUser Other(UserRecord user)
        {
            var home = user.home.user;
            return new OtherUser
            {
                user_id = user.user_id, name = home.name, level = home.level, title_id1 = home.title_id1, title_id2 = home.title_id2,
                introduction = home.introduction, partner_id = home.partner_id, favorite_equip_id = home.favorite_equip_id,
                last_login_at = home.last_login_at, created_at = home.created_at,
            };
        }
    }
}
