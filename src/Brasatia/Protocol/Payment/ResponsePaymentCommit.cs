/*
 * Payloads for "/payment/commit": the request holds the strings x and s, and the reply lists
 * products, each an object_type, object_id and object_quantity triple.
 */
using System;
using System.Collections.Generic;

namespace Brasatia.Protocol.Payment
{
    [Serializable]
    public class RequestPaymentCommit
    {
        public string x;
        public string s;
    }

    [Serializable]
    public class ResponsePaymentCommitProduct
    {
        public int object_type;
        public int object_id;
        public int object_quantity;
    }

    [Serializable]
    public class ResponsePaymentCommit
    {
        public List<ResponsePaymentCommitProduct> product;
    }
}
