/*
 * Sends a request to the "/payment/birthday" path through ProtocolManager.Send, handing over the
 * callback, isEncrypt (default true) and identify (default 0) unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Payment
{
    public class Protocol_PaymentBirthday
    {
        public static void Send(RequestPaymentBirthday requestData, UnityAction<ResponseCommon<ResponsePaymentBirthday>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/payment/birthday", requestData, callback, isEncrypt, identify);
        }
    }
}
