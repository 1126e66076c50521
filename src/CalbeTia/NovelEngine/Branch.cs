/*
 * Reads the branch point table once and turns choices into points. Each row is keyed by its first
 * column and holds the points for choices 1, 2, 3 and so on in the following columns. GetPoint
 * looks up one choice, and the GetTotalPoint overloads add up the points of many choices.
 */
using UnityEngine;
using System.Collections.Generic;
using CalbeTia.Text;
using CalbeTia.NovelEngine.Data;

namespace CalbeTia.NovelEngine
{
    public static class Branch
    {
        /// <summary>
        /// テキストデータ
        /// </summary>
        private static Dictionary<string, string[]> masterData = null;

        /// <summary>
        /// データの読み込み
        /// </summary>
        private static void LoadData()
        {
            // Loaded on first use and then kept in the static field for every later call.
            if (masterData == null)
            {
                masterData      = Loader.IndexedTab("data", "branch", 0);
            }
        }

        /// <summary>
        /// 指定した選択肢IDの点数を参照する
        /// </summary>
        /// <returns>The point.</returns>
        /// <param name="branchId">選択肢ID</param>
        /// <param name="selectId">選択番号</param>
        public static int GetPoint(string branchId, int selectId)
        {
            LoadData();
            if (!masterData.ContainsKey(branchId))
            {
                throw new UnityException("not found branchId. value = " + branchId);
            }
            int[] point = GetData(branchId);
            // selectId is 1-based. For a row with points 10, 0 and 5, GetPoint(id, 2) returns 0,
            // while 0 or 4 throws.
            if (selectId < 1 || selectId > point.Length)
            {
                throw new UnityException(string.Format("invalid selectId. textId={0},lang={1}", branchId, selectId));
            }
            return point[selectId - 1];
        }

        /// <summary>
        /// 選択結果の合計点数を参照する
        /// </summary>
        /// <param name="selectList"></param>
        /// <returns></returns>
        public static int GetTotalPoint(Dictionary<string, int> selectList)
        {
            var result = 0;
            foreach (var pair in selectList)
            {
                result += GetPoint(pair.Key, pair.Value);
            }
            return result;
        }

        public static int GetTotalPoint(Dictionary<string, BranchData> selectList)
        {
            var result = 0;
            foreach (var pair in selectList)
            {
                // Entries that are not enabled add nothing to the total.
                if (!pair.Value.enabled) { continue; }
                result += GetPoint(pair.Key, pair.Value.result);
            }
            return result;
        }

        /// <summary>
        /// データ配列を参照する
        /// </summary>
        /// <param name="branchId"></param>
        /// <returns></returns>
        public static int[] GetData(string branchId)
        {
            LoadData();
            if (!masterData.ContainsKey(branchId))
            {
                throw new UnityException("not found branchId. value = " + branchId);
            }
            // The first column is the key and is skipped, so a row b01, 10, 0, 5 gives [10, 0, 5].
            // A non-numeric cell makes int.Parse throw.
            var dataCount = masterData[branchId].Length - 1;
            int[] result = new int[dataCount];
            for (int i = 0; i < dataCount; ++i)
            {
                result[i] = int.Parse(masterData[branchId][i + 1]);
            }
            return result;
        }
    }
}
