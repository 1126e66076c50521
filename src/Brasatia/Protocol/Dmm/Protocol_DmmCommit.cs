/*
 * Sends RequestDmmCommit to its commit route through ProtocolManager.Send, forwarding isEncrypt
 * and identify; the callback gets ResponseCommon<ResponseDmmCommit>.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Dmm
{
    public partial class Protocol_DmmCommit
    {
		public static void Send(RequestDmmCommit requestData, UnityAction<ResponseCommon<ResponseDmmCommit>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestDmmCommit, ResponseDmmCommit>("/dmm/commit", requestData, callback, isEncrypt, identify);
		}
    }
}
