/*
 * Sends RequestDatalinkSet to /datalink/set through ProtocolManager.Send; isEncrypt defaults to
 * true and identify to 0, both forwarded, and the callback gets
 * ResponseCommon<ResponseDatalinkSet>.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Datalink.Set
{
    public partial class Protocol_DatalinkSet
    {
		public static void Send(RequestDatalinkSet requestData, UnityAction<ResponseCommon<ResponseDatalinkSet>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestDatalinkSet, ResponseDatalinkSet>("/datalink/set", requestData, callback, isEncrypt, identify);
		}
    }
}
