/*
 * Describes one sound: its playback type, its id, and the asset bundle and asset that hold it.
 * AddDefine registers a definition in a dictionary keyed by the id's integer value.
 */
using System.Collections.Generic;

namespace CalbeTia.Sound
{
	public class SoundDefine
	{
		/// <summary>
		/// サウンド再生タイプ
		/// </summary>
		public SoundType soundType;

		/// <summary>
		/// サウンドID
		/// </summary>
		public SoundID id;

		/// <summary>
		/// アセットバンドル名
		/// </summary>
		public string assetBundleName;

		/// <summary>
		/// アセット名
		/// </summary>
		public string assetName;

		/// <summary>
		/// シングルトンでの再生かどうか
		/// </summary>
		public bool isPlayAsSingleton;

		public SoundDefine(SoundType soundType, SoundID id, string assetBundleName, string assetName)
		{
			this.soundType = soundType;
			this.id = id;
			this.assetBundleName = assetBundleName;
			this.assetName = assetName;
			// Only BGM is marked to play as a singleton; every other type is not.
			this.isPlayAsSingleton = (soundType == SoundType.BGM);
		}

		public override string ToString()
		{
			return string.Format("[SoundDefine] soundType={0}, id={1}, assetBundleName={2}, assetName={3}"
				,soundType, id, assetBundleName, assetName);
		}
		/// <summary>
		/// 定義を登録する
		/// </summary>
		public static void AddDefine(Dictionary<int, SoundDefine> soundDefine, SoundType soundType, SoundID id, string assetBundleName, string assetName)
		{
			// Dictionary.Add throws ArgumentException if the same id is registered twice.
			soundDefine.Add((int)id, new SoundDefine(soundType, id, assetBundleName, assetName));
		}
	} 
}
