/*
 * Payloads for "/server/env": a string v goes out, and the reply returns the eula, app_server,
 * www_server and static_server strings.
 */
using System;

namespace Brasatia.Protocol.Server
{
    [Serializable]
    public class RequestServerEnv
    {
        public string v;
    }

    [Serializable]
    public class ResponseServerEnv
    {
        public string eula;
        public string app_server;
        public string www_server;
        public string static_server;
    }
}
