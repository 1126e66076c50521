/*
 * Image that loads the party symbol sprite named "symbol_" plus its Id from the formation asset
 * bundle, without an atlas.
 */
using Brasatia.Common;

namespace Brasatia.Formation
{
	/// <summary>
	/// 編成シンボルの表示.
	/// </summary>
	public class PartySymbolImage : AssetBundleLoadImage
    {
		public void SetID(int id)
		{
			Id = id;
		}

		protected override string GetAssetBundleID()
		{
			return CalbeTia.AssetbundleID.FORMATION;
		}

		protected override string GetAtlasName()
		{
			return null;
		}

		protected override string GetFileName()
		{
			return "symbol_" + Id;
		}
    }
}
