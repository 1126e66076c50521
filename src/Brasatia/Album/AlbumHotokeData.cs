/*
 * Pairs an album-get response entry with its master record, giving the album views both in one
 * object.
 */
using Brasatia.Common.Master;
using Brasatia.Protocol.Album.Get;

namespace Brasatia.Album
{
	/// <summary>
	/// 仏アルバムの表示データ.
	/// </summary>
	public class AlbumHotokeData
	{
		public ResponseAlbumGetHotoke hotoke;

		public HotokeMaster master;

		public AlbumHotokeData(ResponseAlbumGetHotoke hotoke, HotokeMaster master)
		{
			this.hotoke = hotoke;
			this.master = master;
		}
	}
}
