/*
 * Payloads for "/payment/verify": a string id and an int c go out, and the reply has no fields.
 */
using System;

namespace Brasatia.Protocol.Payment
{
    [Serializable]
    public class RequestPaymentVerify
    {
        public string id;
        public int c;
    }

    [Serializable]
    public class ResponsePaymentVerify
    {
    }
}
