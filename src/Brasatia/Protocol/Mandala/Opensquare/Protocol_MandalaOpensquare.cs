/*
 * Forwards a request to the "/mandala/opensquare" path via ProtocolManager.Send, passing the
 * callback, isEncrypt (default true) and identify (default 0) unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Mandala.Opensquare
{
    public class Protocol_MandalaOpensquare
    {
        public static void Send(RequestMandalaOpensquare requestData, UnityAction<ResponseCommon<ResponseMandalaOpensquare>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/mandala/opensquare", requestData, callback, isEncrypt, identify);
        }
    }
}
