/*
 * Extension methods on UserHotoke for the purity gauge, its text and its countdown, all reading
 * pollution as the current value.
 */
using System;
using Brasatia.Protocol.DataFormat.UserData;
using CalbeTia;

namespace Brasatia
{
    /// <summary>
    /// 穢れ(浄化度)の計算。pollution は現在の浄化度、pollution_max はその最大値。
    /// </summary>
    public static class UserHotokeExtension
    {
        // One point of purity comes back every 180 seconds after polluted_at, as HotokeData counts it.
        private const int SecondsPerPoint = 180;

        public static int CalcCurrentPurity(this UserHotoke hotoke)
        {
            return hotoke.pollution;
        }

        /// <summary>
        /// 1 when fully purified.
        /// </summary>
        public static float GetTaintPercentage(this UserHotoke hotoke)
        {
            // Example: pollution 7 of pollution_max 10 gives 0.7.
            return (float)hotoke.CalcCurrentPurity() / hotoke.pollution_max;
        }

        public static string GetTaintAmountText(this UserHotoke hotoke)
        {
            // Gives text such as "7/10".
            return string.Format("{0}/{1}", hotoke.CalcCurrentPurity(), hotoke.pollution_max);
        }

        public static int CalcRemainedSecondsToPurify(this UserHotoke hotoke)
        {
            var lacking = hotoke.pollution_max - hotoke.CalcCurrentPurity();
            // Already full, or no pollution time recorded, means there is nothing to wait for.
            if (lacking <= 0 || string.IsNullOrEmpty(hotoke.polluted_at))
            {
                return 0;
            }
            // Example: max 10 and purity 7 leave 3 points, or 540 seconds; 200 seconds after
            // polluted_at gives 340, and past 540 the result is held at 0.
            var elapsed = (int)(TimeSystemManager.Instance.Now - DateTime.Parse(hotoke.polluted_at)).TotalSeconds;
            return Math.Max(0, lacking * SecondsPerPoint - elapsed);
        }
    }
}
