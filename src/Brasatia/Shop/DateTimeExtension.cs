/*
 * Compares sale start and end times against the server clock from TimeSystemManager.
 */
using CalbeTia;
using System;

namespace Brasatia
{
    /// <summary>
    /// 販売期間の判定（サーバ時刻基準）
    /// </summary>
    public static class DateTimeExtension
    {
        /// <summary>
        /// 開始日時がまだ来ていなければ true
        /// </summary>
        public static bool StartCheck(this DateTime start)
        {
            return TimeSystemManager.Instance.Now < start;
        }

        /// <summary>
        /// 終了日時を過ぎていれば true
        /// </summary>
        public static bool PeriodCheck(this DateTime end)
        {
            // The comparison is strict, so at exactly the end time this is false and the item
            // still counts as on sale.
            return TimeSystemManager.Instance.Now > end;
        }

        /// <summary>
        /// 終了日時が設定されていて、まだ期間内なら true（空なら false）
        /// </summary>
        public static bool ToDateTimeForEmptyAndPeriodCheck(this string end)
        {
            if (string.IsNullOrEmpty(end))
            {
                return false;
            }
            // A string that DateTime.Parse cannot read throws FormatException here instead of
            // returning false.
            return !DateTime.Parse(end).PeriodCheck();
        }
    }
}
