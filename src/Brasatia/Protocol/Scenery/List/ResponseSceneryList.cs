/*
 * Payloads for "/scenery/list": an empty request and a reply whose list rows hold user_id,
 * scenery_id, created_at and an int quantity.
 */
using System;
using System.Collections.Generic;

namespace Brasatia.Protocol.Scenery.List
{
    [Serializable]
    public class RequestSceneryList
    {
    }

    [Serializable]
    public class ResponseSceneryListList
    {
        public string user_id;
        public int scenery_id;
        public string created_at;
        public int quantity;
    }

    [Serializable]
    public class ResponseSceneryList
    {
        public List<ResponseSceneryListList> list;
    }
}
