/*
 * Sends RequestDatalinkGet to /datalink/get through ProtocolManager.Send; isEncrypt defaults to
 * true and identify to 0, both forwarded, and the callback gets
 * ResponseCommon<ResponseDatalinkGet>.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Datalink.Get
{
    public partial class Protocol_DatalinkGet
    {
		public static void Send(RequestDatalinkGet requestData, UnityAction<ResponseCommon<ResponseDatalinkGet>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestDatalinkGet, ResponseDatalinkGet>("/datalink/get", requestData, callback, isEncrypt, identify);
		}
    }
}
