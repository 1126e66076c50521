/*
 * Movement states of a companion, valued 0 to 3 in declaration order.
 */
namespace Brasatia.Garden
{
	/// <summary>
	/// 移動の状態。MOVE_HUBは経由地点に着いたとき、MOVE_ENDは最終地点に着いたとき
	/// </summary>
	public enum PawnMoveStateType
	{
		NO_MOVE,
		MOVE_START,
		MOVE_END,
		MOVE_HUB,
	}
}
