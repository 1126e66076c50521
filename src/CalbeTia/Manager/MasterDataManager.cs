/*
 * Keeps one deserialized master-data object per type T in a singleton. Load reads a TextAsset from
 * an asset bundle, deserializes its bytes with LZ4 MessagePack and stores the result, which Data
 * returns; until Load runs, Data gives default(T).
 */
using MessagePack;
using CalbeTia.Object;
using UnityEngine;

namespace CalbeTia.Manager
{
	/// <summary>
	/// 各シーン毎に初期化されるシングルトンマスターデータマネージャ。
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class MasterDataManager<T> : SingletonObject<MasterDataManager<T>>
	{
		/// <summary>
		/// マスターデータ
		/// </summary>
		private T data;
	
		/// <summary>
		/// マスターデータ
		/// </summary>
		/// <value>The data.</value>
		public static T Data { get { return Instance.data; } }
		
		public static void Load(string assetBundleId, string assetName)
		{
			var asset = AssetBundleManager.LoadAsset<TextAsset>(assetBundleId, assetName);
			Load(asset.bytes);
		}

		public static void Load(byte[] bytes)
		{
			var data = MessagePack.LZ4MessagePackSerializer.Deserialize<T>(bytes);
			Load(data);
		}

		public static void Load(T data)
		{
			Instance.data = data;
		}
	}
}
