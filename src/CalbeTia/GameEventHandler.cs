/*
 * Shared static UniRx subject carrying asset-bundle download progress events to subscribers.
 */
using CalbeTia.Net;
using UniRx;

namespace CalbeTia
{
	public static class GameEventHandler
	{
		public static Subject<DownloadProgressEventArgs> asssetBundleDownloadProgress = new Subject<DownloadProgressEventArgs>();
	}
}
