/*
 * Static helpers for the gacha screens. Initialize fills a table that maps each GachaPlayType to a
 * filter deciding whether a payment master row fits that kind of play button. PaymentRefine looks
 * up and runs that filter, so Initialize must run first, and an unmapped type throws
 * KeyNotFoundException. The filters test play_times and play_max against Playnum values, and none
 * of them read the column data argument. Other helpers pick random ids from a fixed list and pull
 * numeric ids out of a pickup string.
 */
namespace Brasatia.GachaTop
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using CalbeTia;
    using Brasatia.Common.Master;
    using UnityEngine;

    /// <summary>
    /// ガチャに関するライブラリ
    /// </summary>
    public class GachaLib
    {

        private delegate bool RefineFunc(GachaPaymentMaster master, GachaColumnData d);
        private static Dictionary<GachaPlayType, RefineFunc> _paymentRefine = new Dictionary<GachaPlayType, RefineFunc>();



        /// <summary>
        /// Guards Initialize, since Dictionary.Add would throw on the duplicate keys of a second
        /// run.
        /// </summary>
        private static bool _isInit = false;
        /// <summary>
        /// 初期化
        /// </summary>
        public static void Initialize()
        {

            if (_isInit) return;
            _isInit = true;

            _paymentRefine.Add(GachaPlayType.FIRST_TEN, RefineFirstTen);
            _paymentRefine.Add(GachaPlayType.NOMAL_TEN, RefineNomalTen);
            _paymentRefine.Add(GachaPlayType.LIMITED_TEN, RefineLimitTen);

            _paymentRefine.Add(GachaPlayType.FIRST_SINGLE, RefineFirstSingle);
            _paymentRefine.Add(GachaPlayType.NOMAL_SINGLE, RefineNomalSingle);
            _paymentRefine.Add(GachaPlayType.LIMITED_SINGLE, RefineLimitSingle);
        }

        /// <summary>
        /// ガチャの条件通らせる系
        /// </summary>
        /// <param name="type"></param>
        /// <param name="master"></param>
        /// <returns></returns>
        public static bool PaymentRefine(GachaPlayType type, GachaPaymentMaster master, GachaColumnData d)
        {
            return  _paymentRefine[type](master, d);
        }




        //=================================================
        // ガチャ（期見定め）
        //=================================================
        /// <summary>
        /// 期見定め10 => true
        /// </summary>
        /// <returns></returns>
        private static bool RefineLimitTen(GachaPaymentMaster master, GachaColumnData d)
        {
            // True when one of play_times and play_max is TEN and the other is SINGLE; the
            // normal-ten and first-ten filters use the same test.
            if ((master.play_times == Playnum.TEN && master.play_max == Playnum.SINGLE) ||
                (master.play_times == Playnum.SINGLE && master.play_max == Playnum.TEN))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 期見定め最初10 => true
        /// </summary>
        /// <returns></returns>
        private static bool RefineNomalTen(GachaPaymentMaster master, GachaColumnData d)
        {
            Debug.Log("master.gacha_id = " + master.gacha_id);
            Debug.Log("master.payment_id = " + master.payment_id);
            Debug.Log("master.play_times = " + master.play_times);
            Debug.Log("master.play_max = " + master.play_max);
            Debug.Log("master.discount_type = " + master.discount_type);


            if ((master.play_times == Playnum.TEN && master.play_max == Playnum.SINGLE) ||
               (master.play_times == Playnum.SINGLE && master.play_max == Playnum.TEN))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 期見定め最初10 => true
        /// </summary>
        /// <returns></returns>
        private static bool RefineFirstTen(GachaPaymentMaster master, GachaColumnData d)
        {
            if ((master.play_times == Playnum.TEN && master.play_max == Playnum.SINGLE) ||
              (master.play_times == Playnum.SINGLE && master.play_max == Playnum.TEN))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 期見定め1 => true
        /// </summary>
        /// <returns></returns>
        private static bool RefineLimitSingle(GachaPaymentMaster master, GachaColumnData d)
        {
            Debug.Log("--------------------------------------");
            Debug.Log("master.gacha_id = " + master.gacha_id);
            Debug.Log("master.payment_id = " + master.payment_id);
            Debug.Log("master.play_times = " + master.play_times);
            Debug.Log("master.play_max = " + master.play_max);
            Debug.Log("master.discount_type = " + master.discount_type);

            // 0:なし 1:初回 2:確定
            if (master.discount_type != 2)
            {
                return false;
            }

            // Reached only for rows with discount_type 2, so single rows with other discount types
            // are rejected.
            if (master.play_times == Playnum.SINGLE)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 期見定め2 => true
        /// </summary>
        /// <returns></returns>
        private static bool RefineNomalSingle(GachaPaymentMaster master, GachaColumnData d)
        {
            // The normal and first single filters accept any single-play row, whatever its
            // discount_type.
            if (master.play_times == Playnum.SINGLE)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// 期見定め2 => true
        /// </summary>
        /// <returns></returns>
        private static bool RefineFirstSingle(GachaPaymentMaster master, GachaColumnData d)
        {
            if (master.play_times == Playnum.SINGLE)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// ランダム13体ほとけ取得
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        public static int[] GetRandomThirteenHotoke(int count)
        {
            // With count 13 the list is returned in its stored order. Otherwise it is shuffled by
            // sorting on fresh GUIDs and the first count ids are taken, so a count above the list
            // length returns the whole list shuffled and 0 returns an empty array.
            List<int> ids = Consts.THIRTEEN_HOTOKE_IDS;
            if (count == 13)
            {
                return ids.ToArray();
            }

            var rndIds = ids.OrderBy(i => System.Guid.NewGuid()).Take(count).ToArray();
            return rndIds;
        }

        public static List<int> GetPickupIds(string pickupStr)
        {

            List<int> pickupIds = new List<int>();

            // Only the exact string [] maps to the one-element list holding 1.
            if (pickupStr == "[]")
            {
                pickupIds.Add(1);
                return pickupIds;
            }


            // Every non-digit becomes a space and each digit run is parsed, so "[3,15]" gives 3
            // and 15. A minus sign is dropped, so -4 comes out as 4, and a run too large for int
            // makes int.Parse throw.
            Regex regex = new Regex(@"[^0-9]");
            string replaceString = regex.Replace(pickupStr, " ");
            string[] stringArray = replaceString.Split(new string[] { " " }, System.StringSplitOptions.RemoveEmptyEntries);
            stringArray.ToList().ForEach(a =>
            {
                pickupIds.Add(int.Parse(a));
            });

            return pickupIds;
        }
    }
}
