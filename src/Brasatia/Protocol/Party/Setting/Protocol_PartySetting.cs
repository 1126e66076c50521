/*
 * Forwards a request to the "/party/setting" path via ProtocolManager.Send, passing the callback,
 * isEncrypt (default true) and identify (default 0) unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Party.Setting
{
    public class Protocol_PartySetting
    {
        public static void Send(RequestPartySetting requestData, UnityAction<ResponseCommon<ResponsePartySetting>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/party/setting", requestData, callback, isEncrypt, identify);
        }
    }
}
