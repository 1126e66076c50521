/*
 * Sends a flag to "/tutorial/mandala" through ProtocolManager.Send. It receives a MandalaStatus, a
 * list of UserEnhanceMaterial and an int array of scenes, reusing the shared mandala and user data
 * formats.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using CalbeTia.CommunicationProtocol;
using Brasatia.Protocol.DataFormat.MandalaData;
using Brasatia.Protocol.DataFormat.UserData;

namespace Brasatia.Protocol.Tutorial.Mandala {
    [Serializable]
    public class RequestTutorialMandala
    {
        public int flag;
    }

    [Serializable]
    public class ResponseTutorialMandala
    {
        public MandalaStatus mandala;
        public List<UserEnhanceMaterial> materials;
        /// <summary>
        /// scenes is an int array rather than a List.
        /// </summary>
        public int[] scenes;
    }

    public class Protocol_TutorialMandala
    {
        public static void Send(RequestTutorialMandala requestData, UnityAction<ResponseCommon<ResponseTutorialMandala>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send<RequestTutorialMandala, ResponseTutorialMandala>("/tutorial/mandala", requestData, callback, isEncrypt, identify);
        }
    }
}
