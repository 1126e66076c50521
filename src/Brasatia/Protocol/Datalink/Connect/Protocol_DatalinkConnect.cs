/*
 * Sends RequestDatalinkConnect to /datalink/connect through ProtocolManager.Send; isEncrypt
 * defaults to true and identify to 0, both forwarded unchanged, and the callback gets
 * ResponseCommon<ResponseDatalinkConnect>.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Datalink.Connect
{
    public partial class Protocol_DatalinkConnect
    {
		public static void Send(RequestDatalinkConnect requestData, UnityAction<ResponseCommon<ResponseDatalinkConnect>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestDatalinkConnect, ResponseDatalinkConnect>("/datalink/connect", requestData, callback, isEncrypt, identify);
		}
    }
}
