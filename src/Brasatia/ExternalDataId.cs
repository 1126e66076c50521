namespace Brasatia
{
	/// <summary>
	/// 外部データの仮想ファイル名
	/// ExternalData stores each file under the MD5 of this name.
	/// </summary>
	public static class ExternalDataId
	{
		/// <summary>
		/// マスターデータ（LZ4 MessagePack の MasterData）
		/// </summary>
		public static string MASTER()
		{
			return "master";
		}

		/// <summary>
		/// ADV台本（タブ区切りテキスト）。fileName is scene_file of the scene master.
		/// </summary>
		public static string ADV_SCENARIO(string fileName)
		{
			return "scenario/" + fileName;
		}
	}
}
