/*
 * Reply of /album/get. ResponseAlbumGet holds five lists, one each for hotoke, enemy, equip, seat
 * and scene entries. Hotoke entries carry hotoke_id plus the ints image_flag and serif_flag, enemy
 * entries use a string image_id, and equip entries add is_awakened.
 */
using System;
using System.Collections.Generic;

namespace Brasatia.Protocol.Album.Get
{
    [Serializable]
    public partial class ResponseAlbumGetHotoke
    {
		public int hotoke_id;
		public int image_flag;
		public int serif_flag;
    }
    [Serializable]
    public partial class ResponseAlbumGetEnemy
    {
		public string image_id;
    }
    [Serializable]
    public partial class ResponseAlbumGetEquip
    {
		public int equip_id;
		public int is_awakened;
    }
    [Serializable]
    public partial class ResponseAlbumGetSeat
    {
		public int seat_id;
    }
    [Serializable]
    public partial class ResponseAlbumGetScene
    {
		public int scene_id;
    }
    [Serializable]
    public partial class ResponseAlbumGet
    {
		public List<ResponseAlbumGetHotoke> hotoke;
		public List<ResponseAlbumGetEnemy> enemy;
		public List<ResponseAlbumGetEquip> equip;
		public List<ResponseAlbumGetSeat> seat;
		public List<ResponseAlbumGetScene> scene;
    }
}
