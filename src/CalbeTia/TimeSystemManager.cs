using System;
using CalbeTia.Manager;
using CalbeTia.Object;
using UnityEngine;
using UniRx;

namespace CalbeTia
{
    /// <summary>
    /// UTC を基準に、サーバから取得した時刻とローカルの realtimeSinceStartup を利用して推定時刻を算出するシステム。
    ///
    /// サーバが提供している時刻が、必要としているタイムゾーンに依存しない場合は、 <see cref="Now"/> を
    /// setter 指定せずに使えば良い。
    ///
    /// サーバが提供している時刻が、必要としているタイムゾーンに依存している場合 <see cref="Now"/> の setter に
    /// 指定する値は、タイムゾーンの違いによる時差を考慮して設定しなければならない。
    ///
    /// 例えば、モジュールAでは、サーバから UTC+9 の日時 2019/05/19 18:00:00 が提供されたとき、
    /// 周辺デバイスのシステム上のタイムゾーン設定値によらず、 2019/05/19 18:00:00 を返せば良い。
    ///
    /// 例えば、モジュールBでは、サーバから UTC+9 の日時 2019/05/19 18:00:00 が提供されたとき、
    /// 周辺デバイスのシステム上のタイムゾーン設定値が UTC+9 である場合、 2019/05/19 18:00:00 を返せば良い。
    /// 周辺デバイスのシステム上のタイムゾーン設定値が UTC±0 である場合、 2019/05/19 09:00:00 を返せば良い。
    /// </summary>
    public class TimeSystemManager : SingletonMonoBehaviour<TimeSystemManager>
    {
        private float lastLocalSystemTime;
        private DateTime lastServerSystemTime;

        private IObservable<DateTime> countDownObservable;

        /// <summary>
        /// 定期的にイベントを発行する <see cref="IObservable{DateTime}"/>
        ///
        /// 外部から明示的に <see cref="Now"/> を更新しなくとも、自動で無効化されている時刻を
        /// 定期的に更新する用途で利用する。
        /// </summary>
        public IObservable<DateTime> CountDownObservable => countDownObservable;

        /// <summary>
        /// サーバから取得した日時と、経過時刻を元に、現在時刻を返却する。
        /// </summary>
        /// <value></value>
        public DateTime Now {
            get {
                // Uses realtimeSinceStartup, which keeps counting while the game is paused or the
                // time scale is zero.
                var elapsedTime = Time.realtimeSinceStartup - this.lastLocalSystemTime;
                return this.lastServerSystemTime.AddSeconds(elapsedTime);
            }
            set {
                // 現在のシステムが参照しているタイムゾーン情報を取得
                var localTimeZone = (System.TimeZone.CurrentTimeZone);

                // 現在のシステムが参照しているタイムゾーンと、引数 value の日時から、UTCからのオフセット値を算出
                var offset = localTimeZone.GetUtcOffset(value);

                // UTCと引数 value から算出した UTCからのオフセット値を足しこむと
                // UTC の世界の日時が返ってくる
                this.lastServerSystemTime = value + localTimeZone.GetUtcOffset(value); // UTCの世界に対応させる
                this.lastLocalSystemTime = Time.realtimeSinceStartup;
            }
        }


        protected override void Initialize()
        {
            // Emits every second, but only once at least one second has passed since Now was last
            // set.
            this.countDownObservable = Observable.Interval(System.TimeSpan.FromSeconds(1.0d))
                                                 .Where(_ => (Time.realtimeSinceStartup - this.lastLocalSystemTime) >= 1.0f)
                                                 .Select(_ => this.Now)
                                                 .AsObservable();

            base.Initialize();
        }

        public static DateTime GetDateTimeFromUnixTime(int unixtime)
        {
            var utc = UnixTimeConverter.UnixTimeToDateTime(unixtime);
            // Converts UTC to local wall time using the device time zone.
            return utc + System.TimeZone.CurrentTimeZone.GetUtcOffset(utc);
        }
    }
}
