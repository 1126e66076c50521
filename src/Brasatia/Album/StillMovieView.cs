/*
 * Plays an mp4 taken from the static asset URL into a render texture shown by a RawImage, pausing
 * game sound while it runs. Initialize turns on the player, makes the full-screen button close the
 * view, then calls PlayMovie(string). PlayMovie(string) sets up the player, subscribes both
 * handlers and calls Prepare. Once preparation completes, the private overload starts playback; at
 * the end of the clip, EndMovie resumes sound. A button tap or a Prepare exception runs
 * BackAction, clears it and deactivates the object, which triggers OnDisable to stop the player
 * and free the texture.
 */
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.Object;
using CalbeTia.Sound;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Brasatia.Album
{
    // 静止画動画クラス
    public class StillMovieView : MonoBehaviour
    {

        // @1606 *******************************************************
		// 動画プレイヤー
		public VideoPlayer videoPlayer;

		// 表示終了時のコールバック
		public System.Action BackAction;
        // @1186即時反映 **************************************************
        public GameObject movieFull;
        public GameObject overlayImage;
        public GameObject targetTexture;
        // @1186即時反映 **************************************************
        public void Initialize(string name)
        {
            // @1606
            videoPlayer.gameObject.SetActive(true);
            // @1186即時反映 **************************************************
            // 全画面時
            movieFull.GetComponent<Button>().onClick.AddListener(() =>
            {
                // Brings back the header that the prepared-playback handler hid.
                HeaderManager.controller.headerVisible = true;
                EndMovie(videoPlayer);
                if (BackAction != null) BackAction();
                // Cleared after the call, so a callback set once fires only on the first close.
                BackAction = null;
                // Deactivating runs OnDisable, which stops the player and releases the render
                // texture.
                gameObject.SetActive(false);
            });
            // @1186即時反映 **************************************************
            // 動画再生
            PlayMovie(name);

        }


		// @1606 *******************************************************
		public void PlayMovie(string filename)
		{
			var url = FrameworkConfigure.ASSET_STATIC_URL;
			// For example, filename "op" yields the static URL followed by "/movie/op.mp4".
			url += string.Format ("/movie/{0}.mp4",filename);

			// A 1024x576 (16:9) target with a 24-bit depth buffer, shared by the player and the
			// RawImage below.
			var renderTexture = new RenderTexture (1024, 576, 24);
			targetTexture.GetComponent<RawImage>().texture = renderTexture;

			videoPlayer.targetTexture = renderTexture;
            videoPlayer.targetCamera = SingletonMonoBehaviour<CameraSystemManager>.Instance.mainCamera;
			videoPlayer.url = url;
            // Movie audio goes through the first SE player's AudioSource but takes its volume from
            // the BGM option.
            videoPlayer.SetTargetAudioSource(0, SoundManager.GetTargetPlayers(SoundType.SE)[0].GetSoundPlayer());
            videoPlayer.GetTargetAudioSource(0).volume = Brasatia.Option.OptionPrefs.volumeData.BGM;
            // This resolves to the VideoPlayer overload; playback therefore waits until
            // preparation finishes.
            videoPlayer.prepareCompleted += PlayMovie;
			videoPlayer.loopPointReached += EndMovie;

			try
			{
				// Prepare is asynchronous, so only errors thrown synchronously reach the catch
				// below.
				videoPlayer.Prepare();
			}
			catch(System.Exception e)
			{
				Debug.Log(e);
                // Same close sequence as the full-screen button, so a failed load still returns to
                // the caller.
                EndMovie(videoPlayer);
                if (BackAction != null) BackAction();
                BackAction = null;
                gameObject.SetActive(false);
            }
		}

		// @1606 *******************************************************
		// ムービーが再生可能になったらすぐ再生しちゃう
		private void PlayMovie(VideoPlayer player)
		{
			// BGM, SEを停止
			SoundManager.Stop(SoundType.SE);
			// Paired with SoundManager.Resume in EndMovie once the clip ends or the view closes.
			SoundManager.Pause();

			HeaderManager.controller.headerVisible = false;

			//再生可能イベントから削除
			player.prepareCompleted -= PlayMovie;

			//動画再生
			player.Play ();
		}

		// @1606 *******************************************************
		// ムービー終了
		private void EndMovie(VideoPlayer player)
		{
			// BGM, SEを再開
			SoundManager.Resume();

			//動画終了イベントから削除
			player.loopPointReached -= EndMovie;
		}

		// @1606 *******************************************************
		public void OnDisable() {
			videoPlayer.Stop ();

			// RenderTexture, Texturの削除
			videoPlayer.targetTexture.Release ();
			// Detaches the released texture from the player before the RawImage's reference to it
			// is destroyed.
			videoPlayer.targetTexture = null;
			// This is the same RenderTexture created in PlayMovie, held by both the player and the
			// RawImage.
			Destroy(targetTexture.GetComponent<RawImage>().texture);
			targetTexture.GetComponent<RawImage>().texture = null;
		}
	}
}
