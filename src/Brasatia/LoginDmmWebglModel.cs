/*
 * Logs in through the WebGL page in two steps: TryLogin asks the page to log in, the first reply
 * is decrypted and used to request a session, and the session reply registers the token, updates
 * the key essence and pushes true to OnLogin. Before each request, a Take(1) subscription is
 * placed on the next external-call message, so that message reaches the matching handler and the
 * subscription then ends. A failed reply goes to FrameworkConfigure.HandleApiError and pushes
 * nothing to OnLogin.
 */
using System;
using CalbeTia;
using UniRx;
using Brasatia.Protocol.Auth.Login;
using UnityEngine;
using CalbeTia.CommunicationProtocol;
using CalbeTia.Manager;
using static CalbeTia.OpenSocial;
using CalbeTia.Object;

namespace Brasatia
{
    public class LoginDmmWebglModel : ILogin
    {
        private Subject<bool> onLoginSubject = new Subject<bool>();
        public IObservable<bool> OnLogin{ get{ return this.onLoginSubject; } }

        public LoginDmmWebglModel()
        {
            
        }

        public void TryLogin(string userId, string pass)
        {
            var unixTime = Date.ToUnixTime(DateTime.Now);
            var hash = CalbeTia.Auth.Login.makeHashRequestKey((int)Consts.CurrentPlatformType, "YOUR_API_HASH_KEY", unixTime);
            //Webサイトからのメッセージ受け取りを開始する
            WebGLDMMInterfaceManager.OnReceiveExternalCall.Take(1).Subscribe((loginResult) => DmmWebglProcessLoginResponce(loginResult));
            // Called after the subscription above, so a reply delivered during this call still
            // reaches DmmWebglProcessLoginResponce.
            DmmWebglNativeAPI.Login((int)Consts.CurrentPlatformType, hash, unixTime);
        }

        private void DmmWebglProcessLoginResponce(string loginResult)
        {
            //Responceをデコードする
            CommonResponce Responce;
            Responce = JsonUtility.FromJson<CommonResponce>(loginResult);
            if(!Responce.IsSuccess)
            {
                // status is parsed with int.Parse, which throws if it is not numeric text.
                FrameworkConfigure.HandleApiError(int.Parse(Responce.status));
                return;
            }

            //レスポンスはBase64を経由して暗号化されている
            //Json文字列レスポンスを作るために複合化する
            var protocolBehaviour = ProtocolManager.GetBehaviour((int)ProtocolConstants.APIConnectionKind.OPEN_SOCIAL);
            string decoded_data = protocolBehaviour.cryptWrapper.Decrypt( Responce.data, Responce.iv );
            var loginResponce = JsonUtility.FromJson<ResponceEncryptionData<ResponseAuthLogin>>( decoded_data );
            
            Debug.Log ("webgl_dmm_login decoded data: user_id=" + loginResponce.result.user_id);

            //Webサイトからのメッセージ受け取りを開始する（Sessionのため)
            WebGLDMMInterfaceManager.OnReceiveExternalCall.Take(1).Subscribe((sessionResult) => DmmWebglProcessSessionResponce(sessionResult)); 

            DmmWebglNativeAPI.Session(loginResponce.result.user_id, loginResponce.result.sid);

            // Only the ID and last login time are saved here; pass is left unset.
            LoginPlayerPrefs.SaveLoginData(new LoginPlayerPrefs.LoginData
            {
                id = loginResponce.result.user_id,
                lastLoginTime = loginResponce.result.last_login_at
            });
            SingletonObject<GameData>.Instance.sid = loginResponce.result.sid;
        }

        private void DmmWebglProcessSessionResponce(string sessionResult)
        {
            var Responce = JsonUtility.FromJson<CommonResponce>(sessionResult);
            if(!Responce.IsSuccess)
            {
                FrameworkConfigure.HandleApiError(int.Parse(Responce.status));
                return;
            }

            //レスポンスはBase64を経由して暗号化されている
            //Json文字列レスポンスを作るために複合化する
            var protocolBehaviour = ProtocolManager.GetBehaviour((int)ProtocolConstants.APIConnectionKind.OPEN_SOCIAL);
            string decoded_data = protocolBehaviour.cryptWrapper.Decrypt( Responce.data, Responce.iv );
            var SessionData = JsonUtility.FromJson<ResponceEncryptionData<SessionResponse>>( decoded_data );
            
            Debug.Log ("webgl_dmm_session decoded.");

            // The token comes from the outer, unencrypted response, while the key essence comes
            // from the decrypted payload.
            protocolBehaviour.RegistToken(Responce.token);
            protocolBehaviour.cryptWrapper.updateKeyEssence( SessionData.result.key_essence );
            onLoginSubject.OnNext(true);
        }

    }
}
