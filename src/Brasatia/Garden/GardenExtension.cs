/*
 * Extension helpers for the garden: purity checks on a UserHotoke based on its current purity and
 * pollution_max, an in-place list shuffle using Unity's random source, and a one-step grid move by
 * Direction.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Brasatia.Protocol.DataFormat.UserData;

namespace Brasatia.Garden
{
    public static class GardenExtension
    {
        public static bool HasTaint(this UserHotoke hotoke)
        {
            // True when current purity is under 70% of the maximum; for example, 34 of 50 gives
            // 0.68.
            float percentage = (float)hotoke.CalcCurrentPurity() / (float)hotoke.pollution_max;
            return percentage < 0.7f;
        }

        public static float CalcPurityPercentage(this UserHotoke hotoke)
        {
            return (float)hotoke.pollution_max / (float)hotoke.CalcCurrentPurity();
        }

        /// <summary>
        /// シャッフル
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        public static List<T> Shuffle<T>(this List<T> list)
        {
            var newList = new List<T>();
            var indices = new List<int>();
            for (int i = 0; i < list.Count; i++) indices.Add(i);

            while (indices.Count > 0)
            {
                // Random.Range with int bounds excludes the upper bound, so i always points at an
                // index that has not been used yet.
                int i = Random.Range(0, indices.Count);
                newList.Add(list[indices[i]]);
                indices.RemoveAt(i);
            }

            // The caller's list is refilled and returned, so the shuffle changes the list in
            // place.
            list.Clear();
            list.AddRange(newList);
            return list;
        }

        public static Vector2Int GetDirectionAppliedCoord(this Vector2Int coord, Direction direction)
        {
            // Vector2Int is a struct, so only the local copy changes. The y axis grows downward,
            // so UP subtracts one.
            switch (direction)
            {
                case Direction.UP:
                    coord.y -= 1;
                    break;

                case Direction.RIGHT:
                    coord.x += 1;
                    break;

                case Direction.DOWN:
                    coord.y += 1;
                    break;

                case Direction.LEFT:
                    coord.x -= 1;
                    break;
            }
            return coord;
        }
    }
}
