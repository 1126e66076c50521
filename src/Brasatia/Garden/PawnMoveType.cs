/*
 * Companion route kinds: each duty pairs an outgoing route with a return route, and bath entry and
 * bath exit have four routes each.
 */
namespace Brasatia.Garden
{
	/// <summary>
	/// 仲間の移動経路の種類。各値がGardenObjectControllerの移動データ一つに対応する
	/// </summary>
	public enum PawnMoveType
	{
		NO_MOVE,
		AUTO,
		DUTY_FARM,
		DUTY_FARM_RETURN,
		DUTY_CLEAN,
		DUTY_CLEAN_RETURN,
		DUTY_COOKING,
		DUTY_COOKING_RETURN,
		IN_BATH_1,
		IN_BATH_2,
		IN_BATH_3,
		IN_BATH_4,
		OUT_BATH_1,
		OUT_BATH_2,
		OUT_BATH_3,
		OUT_BATH_4,
	}
}
