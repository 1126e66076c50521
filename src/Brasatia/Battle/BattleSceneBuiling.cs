/*
 * Holds references to a building's front and side transforms and their renderers, plus an mpbIndex
 * kept out of the Inspector.
 */
using UnityEngine;

namespace Brasatia.Battle
{

    /// <summary>
    /// ビルの情報を保持する
    /// </summary>
    public class BattleSceneBuiling : MonoBehaviour
    {
        public Transform front;
        public Transform side;

        public Renderer frontImage;
        public Renderer sideImage;

        [HideInInspector]
        public int mpbIndex;
    }
}
