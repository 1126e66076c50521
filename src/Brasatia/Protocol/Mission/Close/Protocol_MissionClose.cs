/*
 * Forwards a request to the "/mission/close" path via ProtocolManager.Send, passing the callback,
 * isEncrypt (default true) and identify (default 0) unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Mission.Close
{
    public class Protocol_MissionClose
    {
        public static void Send(RequestMissionClose requestData, UnityAction<ResponseCommon<ResponseMissionClose>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/mission/close", requestData, callback, isEncrypt, identify);
        }
    }
}
