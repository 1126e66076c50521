/*
 * Names the four integer type codes 1 through 4 as public constants. The class declares nothing
 * else.
 */
using MessagePack;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat;
using UnityEngine;

namespace Brasatia.Common
{
    public class HotokeDataHelper
    {
        public const int TYPE_1_NYORAI = 1;
        public const int TYPE_2_BOSATU = 2;
        public const int TYPE_3_MYOOU = 3;
        public const int TYPE_4_TEN = 4;
    }
}
