/*
 * Holds a furniture view reference and an Initialize step that yields once and does nothing else.
 */
using CalbeTia.Object;
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Garden
{
    public class FurnitureController : MonoBehaviour
    {
        public FurnitureView view;

        /// <summary>
        /// 初期化.
        /// </summary>
        public IEnumerable Initialize()
        {
            yield return null;
        }
    }
}
