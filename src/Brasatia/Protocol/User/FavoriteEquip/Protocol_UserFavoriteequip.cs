/*
 * Sends one equipment serial id, held as a long, to the path "/user/favoriteEquip" through
 * ProtocolManager.Send. The response carries no fields.
 */
using System;
using UnityEngine.Events;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.User.FavoriteEquip {
    [Serializable]
    public class RequestUserFavoriteequip
    {
        public long equip_serial_id;
    }

    [Serializable]
    public class ResponseUserFavoriteequip
    {
    }

    public class Protocol_UserFavoriteequip
    {
        /// <summary>
        /// The path is written with a capital E exactly as shown.
        /// </summary>
        public static void Send(RequestUserFavoriteequip requestData, UnityAction<ResponseCommon<ResponseUserFavoriteequip>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send<RequestUserFavoriteequip, ResponseUserFavoriteequip>("/user/favoriteEquip", requestData, callback, isEncrypt, identify);
        }
    }
}
