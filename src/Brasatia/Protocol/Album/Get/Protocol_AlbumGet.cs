/*
 * Sends RequestAlbumGet to /album/get through ProtocolManager.Send, forwarding isEncrypt (default
 * true) and identify (default 0); the callback gets ResponseCommon<ResponseAlbumGet>.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Album.Get
{
    public partial class Protocol_AlbumGet
    {
		public static void Send(RequestAlbumGet requestData, UnityAction<ResponseCommon<ResponseAlbumGet>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestAlbumGet, ResponseAlbumGet>("/album/get", requestData, callback, isEncrypt, identify);
		}
    }
}
