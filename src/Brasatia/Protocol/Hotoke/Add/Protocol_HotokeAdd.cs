/*
 * Sends one hotoke_id to "/hotoke/add" and receives a single UserHotoke object in
 * ResponseHotokeAdd. The result comes through the callback given to Send, which forwards to
 * ProtocolManager.Send.
 */
using System;
using UnityEngine;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Hotoke.Add
{
        [Serializable]
        public class RequestHotokeAdd
        {

                /// 佛ID
                public int hotoke_id;
        }

        [Serializable]
        public class ResponseHotokeAdd
        {

                /// <summary>
                /// It is typed with the shared UserHotoke class, the same type the mandala replies
                /// use, so the same code can handle the result.
                /// </summary>
                public Brasatia.Protocol.DataFormat.UserData.UserHotoke hotoke;
        }

        public class Protocol_HotokeAdd
        {

                /// <summary>
                /// 送信
                /// </summary>
                /// <param name="requestData"></param>
                /// <param name="callback"></param>
                public static void Send(RequestHotokeAdd requestData, UnityEngine.Events.UnityAction<ResponseCommon<ResponseHotokeAdd>> callback, bool isEncrypt = true, int identify = 0)
                {

                        ProtocolManager.Send<RequestHotokeAdd, ResponseHotokeAdd>("/hotoke/add", requestData, callback, isEncrypt, identify);

                }

        }

}
