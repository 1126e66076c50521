/*
 * Kinds of action a garden companion can take, valued 0 to 4.
 */
namespace Brasatia.Garden
{
	/// <summary>
	/// 仲間の行動の種類（通常、仕事、休憩、休憩終了、徘徊）
	/// </summary>
	public enum PawnActionType
	{
		NORMAL,
		DUTY,
		RECOVERY,
		RECOVERY_FINISH,
		WANDERING,
	}
}
