// Stand-in for the game's servers: the API paths and static files that it answers.
using System;
using System.Collections.Generic;
using Brasatia.Protocol.Auth.Login;
using Brasatia.Protocol.Home.First;
using Brasatia.Protocol.Server;
using CalbeTia.CommunicationProtocol;
using UnityEngine;

namespace GameServer
{
    public partial class Server
    {
        // The server's own status codes (CalbeTia.ApiResponceStatus).
        public const int StatusUnauthorized = 9;
        public const int StatusNotEnough = 8;
        public const int StatusNotMatch = 11;
        public const int StatusParams = 14;
        // The salt that the client's login key is made with (LoginDefaultModel).
        const string LoginHashKey = "YOUR_API_HASH_KEY";

        void RegisterRoutes()
        {
            Route<RequestServerEnv, ResponseServerEnv>("/server/env", (call, req) => new ResponseServerEnv
            {
                eula = State.eula,
                app_server = BaseUrl,
                www_server = BaseUrl,
                static_server = BaseUrl,
            });
            Route<RequestAuthLogin, ResponseAuthLogin>("/auth/login", Login);
            RegisterHomeRoutes();
            RegisterQuestRoutes();
            RegisterAlbumRoutes();
            RegisterBattleRoutes();
            RegisterFormationRoutes();
            RegisterUpgradeRoutes();
            RegisterGachaRoutes();
            RegisterShopRoutes();
            RegisterGardenRoutes();
            RegisterFriendRoutes();
            RegisterMissionRoutes();
            RegisterTutorialRoutes();
            Route<RequestHomeFirst, ResponseHomeFirst>("/home/first", (call, req) =>
            {
                var user = SignedIn(call);
                if (user == null) return null;
                call.Change = JsonUtility.ToJson(Everything(user));
                user.home.mailbox = UnreceivedMails(user);
                return user.home;
            });
        }

        // Each area's paths, in a file of its own.
        partial void RegisterQuestRoutes();
        partial void RegisterAlbumRoutes();
        partial void RegisterBattleRoutes();
        partial void RegisterFormationRoutes();
        partial void RegisterUpgradeRoutes();
        partial void RegisterGachaRoutes();
        partial void RegisterShopRoutes();
        partial void RegisterGardenRoutes();
        partial void RegisterFriendRoutes();
        partial void RegisterMissionRoutes();
        partial void RegisterTutorialRoutes();

        ResponseAuthLogin Login(Call call, RequestAuthLogin req)
        {
            if (req.key != CalbeTia.Auth.Login.makeHashRequestKey(req.type, LoginHashKey, req.t))
            {
                call.Status = StatusParams;
                return null;
            }
            UserRecord user;
            if (string.IsNullOrEmpty(req.id))
            {
                user = State.AddUser();
            }
            else
            {
                user = State.FindUser(req.id);
                if (user == null || user.password != req.pw)
                {
                    call.Status = StatusNotMatch;
                    return null;
                }
            }
            user.sid = Guid.NewGuid().ToString("N");
            user.key_essence = Guid.NewGuid().ToString("N");
            // /home/first tells the login before this one (the home character greets a long absence).
            var lastLogin = string.IsNullOrEmpty(user.login_at) ? user.home.user.last_login_at : user.login_at;
            CountLoginDay(user, lastLogin);
            user.home.user.last_login_at = lastLogin;
            user.login_at = Stamp();
            return new ResponseAuthLogin
            {
                user_id = user.user_id,
                password = user.password,
                tutorial = user.home.user.tutorial,
                sid = user.sid,
                key_essence = user.key_essence,
                last_login_at = lastLogin,
            };
        }

        /// <summary>The caller's user once it has logged in; else the call is refused as unauthorized.</summary>
        UserRecord SignedIn(Call call)
        {
            var user = call.User;
            if (user == null || string.IsNullOrEmpty(user.sid))
            {
                call.Status = StatusUnauthorized;
                return null;
            }
            return user;
        }

        /// <summary>All that the user holds, as a change that the client merges into GameData.</summary>
        static ResponceChange Everything(UserRecord user)
        {
            return new ResponceChange
            {
                currency = new ResponceChangeCurrency { update = user.currency },
                hotoke = new ResponceChangeHotoke { update = user.hotoke },
                equip = new ResponceChangeEquip { update = user.equip },
                seat = new ResponceChangeSeat { update = user.seat },
                bill = new ResponceChangeBill { update = user.bill },
                item = new ResponceChangeConsumable { update = user.item },
                furniture = new ResponceChangeFurniture { update = user.furniture },
            };
        }
    }
}
