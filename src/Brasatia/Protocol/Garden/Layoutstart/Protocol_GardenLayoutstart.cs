/*
 * Sends a garden layout-start request to the "/garden/layoutstart" route. It hands the
 * RequestGardenLayoutstart data, the callback and both flags unchanged to ProtocolManager.Send,
 * typed with ResponseGardenLayoutstart.
 */
using UnityEngine;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Garden.Layoutstart
{
        public class Protocol_GardenLayoutstart
        {

                /// <summary>
                /// 送信
                /// </summary>
                /// <param name="requestData"></param>
                /// <param name="callback"></param>
                public static void Send(RequestGardenLayoutstart requestData, UnityEngine.Events.UnityAction<ResponseCommon<ResponseGardenLayoutstart>> callback, bool isEncrypt = true, int identify = 0)
                {

                        // Send returns void, so the reply reaches the caller only through the
                        // callback.
                        ProtocolManager.Send<RequestGardenLayoutstart, ResponseGardenLayoutstart>("/garden/layoutstart", requestData, callback, isEncrypt, identify);

                }

        }

}
