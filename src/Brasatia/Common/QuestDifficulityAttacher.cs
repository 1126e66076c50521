/*
 * Draws a difficulty value as a row of images at two points per image, so an odd value ends on a
 * half sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Common
{
    [RequireComponent(typeof(UnityEngine.UI.GridLayoutGroup))]
    public class QuestDifficulityAttacher : MonoBehaviour
    {
        /// <summary>
        /// Values above twice the count show every image full.
        /// </summary>
        public List<Image> difficulty;

        public Sprite difficulityFull;
        public Sprite difficulityHalf;
        public Sprite difficulityNone;

        public void SetDifficulity(int difficultyNum)
        {
            // Image i covers points 2i-1 and 2i, so a value of 5 over three images gives full,
            // full, half.
            for (int i = 1; i <= difficulty.Count; i++)
            {
                if (difficultyNum >= (i * 2))
                {
                    difficulty[i - 1].sprite = difficulityFull;
                }else if(difficultyNum == ((i * 2) - 1))
                {
                    difficulty[i - 1].sprite = difficulityHalf;
                }
                else
                {
                    difficulty[i - 1].sprite = difficulityNone;
                }
            }
        }
    }
}
