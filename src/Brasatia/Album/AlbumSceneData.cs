/*
 * Pairs a scene entry from the album get-scene response with its SceneMaster row. The default
 * constructor leaves both fields null, and the other constructor stores the given pair.
 */
using CalbeTia;
using Brasatia.Common;
using Brasatia.Common.Master;

namespace Brasatia.Album
{
    public class AlbumSceneData
    {
        public Protocol.Album.Get.ResponseAlbumGetScene scene;
        public SceneMaster master;

        public AlbumSceneData()
        {
            scene = null;
            master = null;
        }

        public AlbumSceneData(Protocol.Album.Get.ResponseAlbumGetScene scene, SceneMaster master)
        {
            this.scene = scene;
            this.master = master;
        }
    }
}
