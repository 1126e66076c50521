/*
 * Payloads for "/payment/birthday": the request holds one string v, and the reply a birthday
 * string.
 */
using System;

namespace Brasatia.Protocol.Payment
{
    [Serializable]
    public class RequestPaymentBirthday
    {
        public string v;
    }

    [Serializable]
    public class ResponsePaymentBirthday
    {
        public string birthday;
    }
}
