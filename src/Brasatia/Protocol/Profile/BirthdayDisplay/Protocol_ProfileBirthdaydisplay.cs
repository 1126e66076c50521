/*
 * Forwards a request to "/profile/birthdayDisplay", capital D as written, via
 * ProtocolManager.Send, passing the callback, isEncrypt (default true) and identify (default 0)
 * unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Profile.BirthdayDisplay
{
    public class Protocol_ProfileBirthdaydisplay
    {
        public static void Send(RequestProfileBirthdaydisplay requestData, UnityAction<ResponseCommon<ResponseProfileBirthdaydisplay>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/profile/birthdayDisplay", requestData, callback, isEncrypt, identify);
        }
    }
}
