/*
 * Sends RequestAuthLogin to /auth/login/, with its trailing slash, through ProtocolManager.Send;
 * isEncrypt and identify pass through, and the callback gets ResponseCommon<ResponseAuthLogin>.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Auth.Login
{
    public partial class Protocol_AuthLogin
    {
		public static void Send(RequestAuthLogin requestData, UnityAction<ResponseCommon<ResponseAuthLogin>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestAuthLogin, ResponseAuthLogin>("/auth/login/", requestData, callback, isEncrypt, identify);
		}
    }
}
