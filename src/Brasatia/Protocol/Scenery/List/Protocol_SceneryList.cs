/*
 * Sends a request to the "/scenery/list" path through ProtocolManager.Send, handing over the
 * callback, isEncrypt (default true) and identify (default 0) unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Scenery.List
{
    public class Protocol_SceneryList
    {
        public static void Send(RequestSceneryList requestData, UnityAction<ResponseCommon<ResponseSceneryList>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/scenery/list", requestData, callback, isEncrypt, identify);
        }
    }
}
