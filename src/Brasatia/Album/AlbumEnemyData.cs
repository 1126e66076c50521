/*
 * Pairs one enemy's album response with its enemy album master row, so list and detail code can
 * pass both together.
 */
using Brasatia.Common.Master;
using Brasatia.Protocol.Album.Get;

namespace Brasatia.Album
{
    public class AlbumEnemyData
    {
        public ResponseAlbumGetEnemy enemy;

        public EnemyAlbumMaster master;

        public AlbumEnemyData(ResponseAlbumGetEnemy enemy, EnemyAlbumMaster master)
        {
            this.enemy = enemy;
            this.master = master;
        }
    }
}
