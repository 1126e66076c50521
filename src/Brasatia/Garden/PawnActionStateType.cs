/*
 * Stages of a companion's action, valued 0 to 7 in declaration order, with INIT_WAIT first.
 */
namespace Brasatia.Garden
{
	/// <summary>
	/// 行動中の段階。待機、移動、移動後待機、終了、戻り移動、つまみ移動の順に進む
	/// </summary>
	public enum PawnActionStateType
	{
		INIT_WAIT,
		WAIT_BEFORE_MOVE,
		MOVE,
		WAIT_AFTER_MOVE,
		ACTION_FINISH,
		WAIT_RETURN_MOVE,
		FINISH_RETURN_MOVE,
		PINCH_MOVE,
	}
}
