/*
 * Category numbers in the serif master; two names share 8, so either one maps to the same lists.
 */
namespace Brasatia
{
	/// <summary>
	/// セリフマスタのカテゴリ (SerifMaster.category)
	/// </summary>
	public enum VoiceCategoryId
	{
		ID_004_TAP_SIMPLE = 4,
		ID_005_TAP_SIMPLE_minus = 5,
		ID_006_TAP_TIRED = 6,
		ID_007_HOME_DAMAGED1 = 7,
		ID_008_HOME_DAMAGED2 = 8,
		ID_008_TAP_TIRED_plus = 8,
		ID_075_GACHA_APPEARANCE = 75,
		ID_078_MANDARA_DEFENCE = 78,
	}
}
