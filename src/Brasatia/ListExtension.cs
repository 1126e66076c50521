using System.Collections.Generic;

namespace Brasatia
{
    public static class ListExtension
    {
        /// <summary>
        /// Picks one element at random with UnityEngine.Random; an empty list gives the default value.
        /// </summary>
        public static T Random<T>(this List<T> list)
        {
            if (list.Count == 0)
            {
                return default(T);
            }
            return list[UnityEngine.Random.Range(0, list.Count)];
        }
    }
}
