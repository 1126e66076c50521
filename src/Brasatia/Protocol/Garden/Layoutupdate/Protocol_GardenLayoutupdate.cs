/*
 * Defines the payload that saves a garden layout, and the reply to it, and posts it to
 * "/garden/layoutupdate". A caller fills RequestGardenLayoutupdate with one
 * RequestGardenLayoutupdateLayout per placed item, then calls Send. The typed reply carries
 * updated_at as a string.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Garden.Layoutupdate
{
        /// <summary>
        /// Each entry is four plain ints, and nothing here bounds direction or the two positions,
        /// so values go out exactly as set.
        /// </summary>
        [Serializable]
        public class RequestGardenLayoutupdateLayout
        {

                /// 家具ID
                public int furniture_id;

                /// 向き
                public int direction;

                /// 座標1
                public int position1;

                /// 座標2
                public int position2;
        }

        [Serializable]
        public class RequestGardenLayoutupdate
        {

                /// 配置ID
                public int layout_id;

                /// 配置表題
                public string title;

                /// layout_array
                public List<RequestGardenLayoutupdateLayout> layout;
        }

        /// <summary>
        /// updated_at stays a string, so a caller that wants a date must parse it.
        /// </summary>
        [Serializable]
        public class ResponseGardenLayoutupdate
        {

                /// 配置セット編集日時
                public string updated_at;
        }

        public class Protocol_GardenLayoutupdate
        {

                /// <summary>
                /// 送信
                /// </summary>
                /// <param name="requestData"></param>
                /// <param name="callback"></param>
                public static void Send(RequestGardenLayoutupdate requestData, UnityEngine.Events.UnityAction<ResponseCommon<ResponseGardenLayoutupdate>> callback, bool isEncrypt = true, int identify = 0)
                {

                        ProtocolManager.Send<RequestGardenLayoutupdate, ResponseGardenLayoutupdate>("/garden/layoutupdate", requestData, callback, isEncrypt, identify);

                }

        }

}
