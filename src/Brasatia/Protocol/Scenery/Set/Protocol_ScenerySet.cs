/*
 * Forwards a request to the "/scenery/set" path via ProtocolManager.Send, passing the callback,
 * isEncrypt (default true) and identify (default 0) unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Scenery.Set
{
    public class Protocol_ScenerySet
    {
        public static void Send(RequestScenerySet requestData, UnityAction<ResponseCommon<ResponseScenerySet>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/scenery/set", requestData, callback, isEncrypt, identify);
        }
    }
}
