// Stand-in for the game's servers: the API paths and static files that it answers.
using System;
using Brasatia.Protocol.Server;

namespace GameServer
{
    public partial class Server
    {
        void RegisterRoutes()
        {
            Route<RequestServerEnv, ResponseServerEnv>("/server/env", (call, req) => new ResponseServerEnv
            {
                eula = State.eula,
                app_server = BaseUrl,
                www_server = BaseUrl,
                static_server = BaseUrl,
            });
        }

        byte[] StaticFile(string path)
        {
            return null;
        }
    }
}
