/*
 * Holds serialized references to the four difficulty icons and the element icon; its lifecycle
 * hooks only wait one frame.
 */
using System.Collections;
using CalbeTia.MVC;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Battle.Result
{
    /*
     *  クエスト難易度表示
     */
    public class ResultDifficultyView : ViewBase
    {
        [SerializeField]
        Image[] dufficultyImages; // 通常から深淵までの4つの難易度アイコン

        [SerializeField]
        Image elementImage; // 属性アイコン

        /// <summary>
        /// Nothing here assigns the icon images.
        /// </summary>
        protected override IEnumerator Initialize()
        {
            yield return null;
        }

        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        protected override void Release()
        {
        }
    }
}
