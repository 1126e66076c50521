/*
 * Payloads for "/profile/introduction": the request sends the text, and the reply returns a bool
 * is_ngword with the introduction string.
 */
using System;

namespace Brasatia.Protocol.Profile.Introduction
{
    [Serializable]
    public class RequestProfileIntroduction
    {
        public string introduction;
    }

    [Serializable]
    public class ResponseProfileIntroduction
    {
        public bool is_ngword;
        public string introduction;
    }
}
