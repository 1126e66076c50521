/*
 * Sends a request to the "/party/organize" path through ProtocolManager.Send, handing over the
 * callback, isEncrypt (default true) and identify (default 0) unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Party.Organize
{
    public class Protocol_PartyOrganize
    {
        public static void Send(RequestPartyOrganize requestData, UnityAction<ResponseCommon<ResponsePartyOrganize>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/party/organize", requestData, callback, isEncrypt, identify);
        }
    }
}
