/*
 * Sends a request to the "/mission/get" path through ProtocolManager.Send, handing over the
 * callback, isEncrypt (default true) and identify (default 0) unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Mission.Get
{
    public class Protocol_MissionGet
    {
        public static void Send(RequestMissionGet requestData, UnityAction<ResponseCommon<ResponseMissionGet>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/mission/get", requestData, callback, isEncrypt, identify);
        }
    }
}
