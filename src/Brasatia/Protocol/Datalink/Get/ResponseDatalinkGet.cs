/*
 * Reply of /datalink/get: a connect list, each entry pairing an int platform_category with an int
 * datalink_count.
 */
using System;
using System.Collections.Generic;

namespace Brasatia.Protocol.Datalink.Get
{
    [Serializable]
    public partial class ResponseDatalinkGetConnect
    {
		public int platform_category;
		public int datalink_count;
    }
    [Serializable]
    public partial class ResponseDatalinkGet
    {
		public List<ResponseDatalinkGetConnect> connect;
    }
}
