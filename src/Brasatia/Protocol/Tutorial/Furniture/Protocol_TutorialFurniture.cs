/*
 * Sends a flag and a list of furniture placements to "/tutorial/furniture" through
 * ProtocolManager.Send, and expects an empty response.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Tutorial.Furniture {
    /// <summary>
    /// Each layout entry pairs a furniture id with an int direction and two int positions; the code
    /// does not interpret these values.
    /// </summary>
    [Serializable]
    public class RequestTutorialFurnitureLayout
    {
        public int furniture_id;
        public int direction;
        public int position1;
        public int position2;
    }

    [Serializable]
    public class RequestTutorialFurniture
    {
        public int flag;
        public List<RequestTutorialFurnitureLayout> layout;
    }

    [Serializable]
    public class ResponseTutorialFurniture
    {
    }

    public class Protocol_TutorialFurniture
    {
        public static void Send(RequestTutorialFurniture requestData, UnityAction<ResponseCommon<ResponseTutorialFurniture>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send<RequestTutorialFurniture, ResponseTutorialFurniture>("/tutorial/furniture", requestData, callback, isEncrypt, identify);
        }
    }
}
