/*
 * Tutorial guide overlay for the gacha screen; isFinish reads the gacha tutorial's clear flag from
 * GameData.
 */
using UnityEngine;

namespace Brasatia.GachaTop
{
    /// <summary>
    /// ガチャチュートリアルの案内表示
    /// </summary>
    public class TutorialGacha : MonoBehaviour
    {
        /// <summary>
        /// チュートリアルのガチャを引き終えているか
        /// </summary>
        public static bool isFinish
        {
            get { return GameData.CheckClearTutorialFlag(Consts.TutorialProgress.GACHA); }
        }

        /// <summary>
        /// Shows or hides the guide by activating or deactivating its own GameObject.
        /// </summary>
        public bool visible
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }
    }
}
