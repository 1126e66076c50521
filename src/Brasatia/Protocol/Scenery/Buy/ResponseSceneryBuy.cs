/*
 * Payloads for "/scenery/buy": one scenery_id goes out, and the reply lists exchange records plus
 * scenery rows with user_id, scenery_id and created_at.
 */
using System;
using System.Collections.Generic;

namespace Brasatia.Protocol.Scenery.Buy
{
    [Serializable]
    public class RequestSceneryBuy
    {
        public int scenery_id;
    }

    /// <summary>
    /// One from entry names an object by object_type, object_id and object_quantity, tagged with
    /// from_id.
    /// </summary>
    [Serializable]
    public class ResponseSceneryBuyExchangeFrom
    {
        public int from_id;
        public int object_type;
        public int object_id;
        public int object_quantity;
    }

    /// <summary>
    /// Has the same object triple as a from entry, plus to_id, a raw object_data string, and the
    /// ints in_mailbox and status.
    /// </summary>
    [Serializable]
    public class ResponseSceneryBuyExchangeTo
    {
        public int to_id;
        public int object_type;
        public int object_id;
        public int object_quantity;
        public string object_data;
        public int in_mailbox;
        public int status;
    }

    /// <summary>
    /// Each exchange carries its own status besides the status on every to entry.
    /// </summary>
    [Serializable]
    public class ResponseSceneryBuyExchange
    {
        public int status;
        public List<ResponseSceneryBuyExchangeFrom> from;
        public List<ResponseSceneryBuyExchangeTo> to;
    }

    [Serializable]
    public class ResponseSceneryBuyScenery
    {
        public string user_id;
        public int scenery_id;
        public string created_at;
    }

    [Serializable]
    public class ResponseSceneryBuy
    {
        public List<ResponseSceneryBuyExchange> exchange;
        public List<ResponseSceneryBuyScenery> scenery;
    }
}
