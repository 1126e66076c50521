// Stand-in for the game's servers: the album (/album/get), answered from what the user holds now and what
// the user's state records as met (enemies fought, scenes seen, images and lines unlocked, things once held).
using System.Collections.Generic;
using System.Linq;
using Brasatia.Protocol.Album.Get;
using Brasatia.Protocol.DataFormat.QuestData;

namespace GameServer
{
    public partial class UserRecord
    {
        /// <summary>What the user has met, as the album lists it.</summary>
        public ResponseAlbumGet album = new ResponseAlbumGet();
    }

    public partial class Server
    {
        // A held character's default image and the line it says on joining (HotokeListViewController.ImageFlag, SerifFlag).
        const int ImageFlagDefault = 1;
        const int SerifFlagGet = 1;

        partial void RegisterAlbumRoutes()
        {
            Route<RequestAlbumGet, ResponseAlbumGet>("/album/get", (call, req) =>
            {
                var user = SignedIn(call);
                return user == null ? null : Album(user);
            });
        }

        /// <summary>
        /// What a won battle adds to the album: the enemies beaten, by their album rows (an album row's image is its
        /// enemy's id), and the stories told on the squares passed.
        /// </summary>
        void RecordMet(UserRecord user, ResumeCommon quest)
        {
            var album = user.album ??= new ResponseAlbumGet();
            album.enemy ??= new List<ResponseAlbumGetEnemy>();
            album.scene ??= new List<ResponseAlbumGetScene>();
            foreach (var row in Master.EnemyAlbum.Where(a => user.battle.beaten.Any(id => id.ToString() == a.image_id) && album.enemy.All(b => b.image_id != a.image_id)).ToList())
                album.enemy.Add(new ResponseAlbumGetEnemy { image_id = row.image_id });
            foreach (var id in user.battle.squares.SelectMany(a => SquareScenes(quest, a)).Distinct().Where(id => album.scene.All(b => b.scene_id != id)).ToList())
                album.scene.Add(new ResponseAlbumGetScene { scene_id = id });
        }

        /// <summary>The recorded album with what the user holds now added to it.</summary>
        static ResponseAlbumGet Album(UserRecord user)
        {
            var met = user.album ?? new ResponseAlbumGet();
            var hotoke = (met.hotoke ?? new List<ResponseAlbumGetHotoke>()).ToList();
            foreach (var held in user.hotoke.Where(a => hotoke.All(b => b.hotoke_id != a.hotoke_id)))
                hotoke.Add(new ResponseAlbumGetHotoke { hotoke_id = held.hotoke_id, image_flag = ImageFlagDefault, serif_flag = SerifFlagGet });
            var equip = (met.equip ?? new List<ResponseAlbumGetEquip>())
                .Concat(user.equip.Select(a => new ResponseAlbumGetEquip { equip_id = a.equip_id, is_awakened = a.is_awakened }))
                .GroupBy(a => a.equip_id)
                .Select(a => new ResponseAlbumGetEquip { equip_id = a.Key, is_awakened = a.Max(b => b.is_awakened) })
                .ToList();
            var seat = (met.seat ?? new List<ResponseAlbumGetSeat>()).Select(a => a.seat_id)
                .Concat(user.seat.Select(a => a.seat_id))
                .Distinct()
                .Select(a => new ResponseAlbumGetSeat { seat_id = a })
                .ToList();
            return new ResponseAlbumGet
            {
                hotoke = hotoke,
                enemy = met.enemy ?? new List<ResponseAlbumGetEnemy>(),
                equip = equip,
                seat = seat,
                scene = met.scene ?? new List<ResponseAlbumGetScene>(),
            };
        }
    }
}
