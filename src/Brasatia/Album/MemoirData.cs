/*
 * Pairs a scene's album response from the server with its master row, so a list entry can show the
 * scene and pass it on when tapped.
 */
using Brasatia.Common.Master;
using Brasatia.Protocol.Album.Get;
using UnityEngine;

namespace Brasatia.Album
{
	public class MemoirData
	{
		public ResponseAlbumGetScene eventScene;
		public SceneMaster master;

		public MemoirData(ResponseAlbumGetScene eventScene, SceneMaster master)
		{
			this.eventScene = eventScene;
			this.master = master;
		}
	}

}
