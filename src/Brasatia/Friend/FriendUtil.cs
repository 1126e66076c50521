/*
 * Turns the time since a friend's last login into a coarse Japanese label. The string overloads
 * parse a date and subtract it from the current time of TimeSystemManager. The resulting
 * difference goes to the TimeSpan overload, which checks days, then hours, then minutes, in that
 * order.
 */
using System;
using CalbeTia.Object;


namespace Brasatia.Friend
{
    public class FriendUtil
    {
        public static string LastLoginDiffStr(TimeSpan span)
        {
            string ret = string.Empty;

            // Only the Days, Hours and Minutes components are read, not the totals, so branch
            // order decides the result; for example, 2 days 5 hours matches the day branch and
            // gives "2日以内".
            if (30 < span.Days)
            {
                ret = "30日以上";
            }
            else if (30 >= span.Days && 1 <= span.Days)
            {
                ret = span.Days + "日以内";
            }
            else if (23 >= span.Hours && 1 <= span.Hours)
            {
                ret = span.Hours + "時間以内";
            }
            else if (59 >= span.Minutes && 30 < span.Minutes)
            {
                ret = "1時間以内";
            }
            else if (30 >= span.Minutes && 15 < span.Minutes)
            {
                ret = "30分以内";
            }
            else if (15 >= span.Minutes && 10 < span.Minutes)
            {
                ret = "15分以内";
            }
            else if (10 >= span.Minutes && 5 < span.Minutes)
            {
                ret = "10分以内";
            }
            else if (5 >= span.Minutes && 1 < span.Minutes)
            {
                ret = "5分以内";
            }
            else
            {
                ret = "1分以内";
            }

            return ret;
        }

        public static string LastLoginDiffStr( string date )
        {
            TimeSpan span = LoginDiffTime(date);
            return LastLoginDiffStr(span);
        }

        public static TimeSpan LoginDiffTime(string date)
        {
            // DateTime.Parse throws on a string it cannot parse, and the span is positive when the
            // given date lies in the past.
            TimeSpan span = SingletonMonoBehaviour<CalbeTia.TimeSystemManager>.Instance.Now - DateTime.Parse(date);
            return span;
        }
    }
}
