/*
 * Sends RequestDatalinkConfirm to /datalink/confirm through ProtocolManager.Send; isEncrypt
 * defaults to true and identify to 0, both forwarded unchanged, and the callback gets
 * ResponseCommon<ResponseDatalinkConfirm>.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Datalink.Confirm
{
    public partial class Protocol_DatalinkConfirm
    {
		public static void Send(RequestDatalinkConfirm requestData, UnityAction<ResponseCommon<ResponseDatalinkConfirm>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestDatalinkConfirm, ResponseDatalinkConfirm>("/datalink/confirm", requestData, callback, isEncrypt, identify);
		}
    }
}
