/*
 * Logs in through the protocol layer: TryLogin builds a request signed with a time-based key and
 * sends it, and LoginCallback handles the reply. On success the callback saves the returned
 * credentials, stores the session ID in GameData, refreshes the encryption key and pushes true to
 * OnLogin. A reply with a null result pushes false instead.
 */
using System;
using CalbeTia;
using UniRx;
using Brasatia.Protocol.Auth.Login;
using UnityEngine;
using CalbeTia.CommunicationProtocol;
using static CalbeTia.OpenSocial;
using CalbeTia.Manager;
using CalbeTia.Object;

namespace Brasatia
{
    public class LoginDefaultModel : ILogin
    {
        /// <summary>
        /// A plain Subject keeps no last value, so an observer must subscribe to OnLogin before the
        /// login reply arrives to see the outcome.
        /// </summary>
        private Subject<bool> onLoginSubject = new Subject<bool>();
        public IObservable<bool> OnLogin{get{ return this.onLoginSubject;}}

        public LoginDefaultModel()
        {
            
        }

        public void TryLogin(string userId, string pass)
        {
            var request = new RequestAuthLogin();
            
            request.type = (int)Consts.CurrentPlatformType;
            var unixTime = Date.ToUnixTime(DateTime.Now);

            request.id = userId;
            request.pw = pass;
            // The key hashes the platform type, a constant and the timestamp, and request.t
            // carries that same unixTime, so both fields come from one clock reading.
            request.key = CalbeTia.Auth.Login.makeHashRequestKey(
                request.type, "YOUR_API_HASH_KEY", unixTime);
            request.t = unixTime;

            var prorocolBehaviour = ProtocolManager.GetBehaviour((int)ProtocolConstants.APIConnectionKind.OPEN_SOCIAL);
            Protocol.Auth.Login.Protocol_AuthLogin.Send(
                request,
                LoginCallback);
        }
        private void LoginCallback(ResponseCommon<ResponseAuthLogin> res)
        {
            var prorocolBehaviour = ProtocolManager.GetBehaviour((int)ProtocolConstants.APIConnectionKind.OPEN_SOCIAL);
            if (res.result == null)
            {
                Debug.LogError("Login ng.");
                this.onLoginSubject.OnNext(false);
                return;
            }

            Debug.Log("Login ok. user_id=" + res.result.user_id);

            // The tracking event fires only while no login ID has been saved yet, so it runs on
            // the first successful login and not on later ones.
            if (string.IsNullOrEmpty(LoginPlayerPrefs.Load().id))
            {
                AdjustUtil.TrackEvent("YOUR_ADJUST_EVENT_TOKEN");
            }
            LoginPlayerPrefs.SaveLoginData(new LoginPlayerPrefs.LoginData
            {
                id = res.result.user_id,
                pass = res.result.password,
                lastLoginTime = res.data.result.last_login_at
            });
            SingletonObject<GameData>.Instance.sid = res.data.result.sid;

            // 鍵の情報が更新されている可能性があるので、更新しておく
            prorocolBehaviour.cryptWrapper.updateKeyEssence(res.result.key_essence);

            // Emitted last, so subscribers run after the login data, sid and key essence are
            // already in place.
            this.onLoginSubject.OnNext(true);
        }
    }
}
