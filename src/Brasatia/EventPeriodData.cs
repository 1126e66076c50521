/*
 * Static checks of whether TimeSystemManager's current time falls inside a one-day window that
 * starts at midnight of a given month and day in the current year.
 */
using CalbeTia;
using CalbeTia.Object;
using System;

namespace Brasatia
{
    public class EventPeriodData
    {
        /// <summary>
        /// 今現在が対象期間内かどうか判定します
        /// </summary>
        /// <param name="birthdayData">"2020-08-20"のような形で指定</param>
        public static bool IsBirthday(string birthdayData)
        {
            if (string.IsNullOrEmpty(birthdayData)) return false;

            var bDay = DateTime.Parse(birthdayData);
            var now = TimeSystemManager.Instance.Now;
            // A Feb 29 birthday does not exist in a non-leap year.
            if (bDay.Month == 2 && bDay.Day == 29 && !DateTime.IsLeapYear(now.Year)) return false;
            // The input's year is ignored; only its month and day are placed in the current year.
            var thisYearBirthday = new DateTime(now.Year, bDay.Month, bDay.Day);
            var end = now - thisYearBirthday;
            // At 15:00 on the birthday, TotalDays is 0.625, which is inside the window. A day
            // earlier the value is negative, and at the following midnight it is exactly 1; both
            // are outside.
            return IsToday(end.TotalDays);
        }

        /// <summary>
        /// 正月かどうか
        /// 1月1日から1日間を正月とみなす
        /// </summary>
        public static bool IsNewYear()
        {
            var now = TimeSystemManager.Instance.Now;
            var thisYearNewYear = new DateTime(now.Year, 1, 1);
            var end = now - thisYearNewYear;
            //指定日から1日以内かどうか
            return IsToday(end.TotalDays);
        }

        /// <summary>
        /// 指定日から指定日数以内かどうか
        /// </summary>
        static bool IsToday(double totalDays, int period = 1)
        {
            // Half-open range [0, period): the start instant counts, the end instant does not.
            return (totalDays >= 0 && totalDays < period);
        }
    }
}
