using System;

namespace Brasatia.Protocol.Album.Get
{
    [Serializable]
    public partial class RequestAlbumGet
    {
    }
}
