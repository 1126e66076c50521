/*
 * Companion view component that only defines its own nested left/right facing enum.
 */
using UnityEngine;

namespace Brasatia.Garden
{
	/// <summary>
	/// 仲間の表示。向きの定義を持つ
	/// </summary>
	public class PawnView : MonoBehaviour
	{
		public enum FacingDirection
		{
			LEFT,
			RIGHT,
		}
	}
}
