/*
 * Supplies the asset bundle, atlas and sprite name for an equipment slot image, and picks the
 * awakened sprite name when IsAwake is set.
 */
using CalbeTia;
using Brasatia.Common;

namespace Brasatia.Formation {

	public class EquipSlotIconImage : AssetBundleLoadImage {

		public bool IsAwake { get; set; }

		protected override string GetAssetBundleID() {
			return AssetbundleID.FORMATION_EQUIPSLOT;
		}
		protected override string GetAtlasName() {
			return "EquipSlotIcon";
		}

		protected override string GetFileName() {
			var name = "p_" + Id;
			if (IsAwake) {
				// Awakened sprites use the ID offset by 10000, so ID 25 gives p_25 normally and
				// p_10025 when IsAwake is true.
				name = "p_" + (Id + 10000);
			}
			return name;
		}
	}
}
