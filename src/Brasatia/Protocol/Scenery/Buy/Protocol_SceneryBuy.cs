/*
 * Forwards a request to the "/scenery/buy" path via ProtocolManager.Send, passing the callback,
 * isEncrypt (default true) and identify (default 0) unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Scenery.Buy
{
    public class Protocol_SceneryBuy
    {
        public static void Send(RequestSceneryBuy requestData, UnityAction<ResponseCommon<ResponseSceneryBuy>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/scenery/buy", requestData, callback, isEncrypt, identify);
        }
    }
}
