/*
 * Forwards a request to the "/payment/commit" path via ProtocolManager.Send, passing the callback,
 * isEncrypt (default true) and identify (default 0) unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Payment
{
    public class Protocol_PaymentCommit
    {
        public static void Send(RequestPaymentCommit requestData, UnityAction<ResponseCommon<ResponsePaymentCommit>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/payment/commit", requestData, callback, isEncrypt, identify);
        }
    }
}
