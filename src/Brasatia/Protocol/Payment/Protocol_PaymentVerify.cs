/*
 * Sends a request to the "/payment/verify" path through ProtocolManager.Send, handing over the
 * callback, isEncrypt (default true) and identify (default 0) unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Payment
{
    public class Protocol_PaymentVerify
    {
        public static void Send(RequestPaymentVerify requestData, UnityAction<ResponseCommon<ResponsePaymentVerify>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/payment/verify", requestData, callback, isEncrypt, identify);
        }
    }
}
