// Stand-in for the game's servers: the album (/album/get), answered from what the user holds now and what
// the user's state records as met (enemies fought, scenes seen, images and lines unlocked, things once held).
using System.Collections.Generic;
using System.Linq;
using Brasatia.Protocol.Album.Get;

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
