/*
 * Keeps audio clips assigned in the inspector alive across scene loads and exposes the component
 * through the static Instance.
 */
using UnityEngine;
using UnityEngine.Timeline;
using UnityEngine.Playables;

namespace Brasatia
{
	/// <summary>
	/// 各所で参照する標準アセット
	/// OOM(メモリ不足)対策で、
	/// シングルトンにしてbootシーンで確保、DontDestroyOnLoad指定で解除しないように。
	/// 必要ならここにキャッシュしておいて各所で参照する。
	/// </summary>
	public class FallbackResource : MonoBehaviour
	{

		public AudioClip titleBgm;
		public AudioClip confirmSe;
		public AudioClip cancelSe;
		public AudioClip bootVoice;
		public AudioClip startVoice;

		public static FallbackResource Instance
		{
			get;
			private set;
		}

		private void Awake()
		{
			DontDestroyOnLoad(this.gameObject);
			// Each Awake overwrites Instance, so the last instance to wake is the one returned.
			Instance = this;
		}
	}
}
