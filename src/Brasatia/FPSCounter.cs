/*
 * Counts frames over one-second windows of unscaled time. CalcFPS must run once per frame, and
 * currentFPS holds the last finished window's count.
 */
using UnityEngine;

namespace Brasatia
{
	public static class FPSCounter {
		public static int currentFPS = 0;

		private static int fpsCalcCount = 0;
		private static float fpsCalcTimer = 0;

		public static void CalcFPS() {
			fpsCalcTimer += Time.unscaledDeltaTime;
			fpsCalcCount++;
			if ( 1.0f <= fpsCalcTimer )
			{
				fpsCalcTimer -= 1.0f;
				currentFPS = fpsCalcCount;
				fpsCalcCount = 0;
			}
		}
	}
}
