/*
 * Wraps a scene master record for the still views.
 */
using Brasatia.Common.Master;
using Brasatia.Protocol.Album.Get;

namespace Brasatia.Album
{
    public class AlbumStillData
    {
        public SceneMaster master;

        public AlbumStillData(SceneMaster master)
        {
            this.master = master;
        }
    }
}
