/*
 * Picks one gacha effect command for each stage of a result rank, then maps the picks to timeline
 * track group names. Lottery stores its picks in selectedCommands, and
 * GetCommandsAsTrackGroupNames reads that list, so before any Lottery call the mapping returns an
 * empty list. Draw makes the weighted pick with UnityEngine.Random.
 */
using System;
using System.Collections.Generic;
using MessagePack;

namespace Brasatia.GachaEffect
{
    /// <summary>
    /// ガチャ演出の抽選データ
    /// アセットバンドルの "GachaEffectLotteryData" をデシリアライズして使う
    /// 結果ランク（文字列化したもの）ごとに、演出の段ごとの候補コマンドと重みを持つ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class GachaEffectLotteryData
    {
        /// <summary>
        /// 結果ランク → 段ごとの候補コマンド
        /// </summary>
        public Dictionary<string, List<List<string>>> commands { get; set; }
        /// <summary>
        /// 結果ランク → 段ごとの候補の重み（commands と同じ並び、ない段は均等）
        /// </summary>
        public Dictionary<string, List<List<int>>> weights { get; set; }
        /// <summary>
        /// コマンド → 再生するトラックグループ名（ないコマンドはコマンド名をそのまま使う）
        /// </summary>
        public Dictionary<string, List<string>> track_groups { get; set; }

        /// <summary>
        /// 直前の抽選で選ばれたコマンド
        /// </summary>
        [IgnoreMember]
        public List<string> selectedCommands { get; private set; } = new List<string>();

        /// <summary>
        /// 結果ランクの演出を段ごとに1つずつ抽選する
        /// 表にないランクはコマンドなし
        /// </summary>
        public void Lottery(int resultRank)
        {
            // The list is replaced on every call, so a rank with no commands never keeps an
            // earlier draw.
            selectedCommands = new List<string>();
            var key = resultRank.ToString();
            List<List<string>> stages;
            // Table keys are ranks written as strings, e.g. 12 is looked up as "12"; a missing
            // table or a missing entry ends with no commands.
            if (commands == null || !commands.TryGetValue(key, out stages))
            {
                return;
            }

            List<List<int>> stageWeights = null;
            if (weights != null)
            {
                weights.TryGetValue(key, out stageWeights);
            }

            for (int i = 0; i < stages.Count; i++)
            {
                var candidates = stages[i];
                // Empty stages are skipped, so selectedCommands can be shorter than the stage
                // list.
                if (candidates == null || candidates.Count == 0)
                {
                    continue;
                }
                // Stage i uses the i-th weight list when one exists; passing null makes Draw pick
                // uniformly.
                var weight = (stageWeights != null && i < stageWeights.Count) ? stageWeights[i] : null;
                selectedCommands.Add(candidates[Draw(candidates.Count, weight)]);
            }
        }

        /// <summary>
        /// 選ばれたコマンドを再生するトラックグループ名の並びにする
        /// </summary>
        public List<string> GetCommandsAsTrackGroupNames()
        {
            var result = new List<string>();
            foreach (var command in selectedCommands)
            {
                List<string> groups;
                // A command with a group list expands into all of its groups in order; any other
                // command passes through under its own name.
                if (track_groups != null && track_groups.TryGetValue(command, out groups) && groups != null)
                {
                    result.AddRange(groups);
                }
                else
                {
                    result.Add(command);
                }
            }
            return result;
        }

        /// <summary>
        /// 重みに従って候補の番号を引く（重みが足りない・合計0のときは均等）
        /// </summary>
        private static int Draw(int count, List<int> weight)
        {
            // Fewer weights than candidates gives a uniform pick; weights beyond the candidate
            // count are ignored.
            if (weight == null || weight.Count < count)
            {
                return UnityEngine.Random.Range(0, count);
            }

            int total = 0;
            for (int i = 0; i < count; i++)
            {
                total += Math.Max(0, weight[i]);
            }
            // Negative weights count as zero, and a total of zero falls back to a uniform pick.
            if (total <= 0)
            {
                return UnityEngine.Random.Range(0, count);
            }

            // Example: weights [3, 1, 0] give a total of 4; values 0 to 2 pick index 0, value 3
            // picks index 1, and index 2 never wins.
            int value = UnityEngine.Random.Range(0, total);
            for (int i = 0; i < count; i++)
            {
                value -= Math.Max(0, weight[i]);
                if (value < 0)
                {
                    return i;
                }
            }
            return count - 1;
        }
    }
}
