/*
 * Holds the four ints for opening one mandala square: hotoke_id, rarity, circle_step and
 * square_id, none of them range-checked here.
 */
using System;
using UnityEngine;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Mandala.Opensquare
{
        [Serializable]
        public class RequestMandalaOpensquare
        {

                /// 佛ID
                public int hotoke_id;

                /// 白=1/赤=2/橙=3/緑=4/青=5/紫=6
                public int rarity;

                /// 周回数(1-4)
                public int circle_step;

                /// マスのID(1-36)
                public int square_id;
        }
}
