/*
 * MessagePack contracts keyed by member name for the bundle catalog. Each AssetBundleItem holds a
 * bundle's name, hash, iv and byte size. AssetBundleList serializes a byte payload with its hash
 * and iv, while the sorted in-memory dictionary is excluded.
 */
using System.Collections.Generic;
using MessagePack;

namespace CalbeTia.Net
{
	/// <summary>
	/// アセットバンドル単体情報
	/// </summary>
	[MessagePackObject(true)]
	public class AssetBundleItem
	{
		public string	name = null;
		public string	hash = null;
		public byte[]	iv = null;
		public int		sizeBytes = 0;
	}

	/// <summary>
	/// アセットバンドルリスト
	/// ビルド時に生成される
	/// </summary>
	[MessagePackObject(true)]
	public class AssetBundleList
	{
		public byte[]						encryptedAssetBundleList;
		public string						hash;
		public byte[]						iv;
		[IgnoreMember] public SortedDictionary<string, AssetBundleItem>	assetBundleList = new SortedDictionary<string, AssetBundleItem>();
		public SortedDictionary<string, AssetBundleItem> dummy { get; set; }
	}
}
