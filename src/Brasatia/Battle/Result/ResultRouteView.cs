/*
 * A view holding the array of route images for the result screen. Its lifecycle methods do no
 * setup, so callers set the images.
 */
using System.Collections;
using CalbeTia.MVC;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Battle.Result
{
    /// <summary>
    /// 通過ルーター表示
    /// リザルト画面の表示
    /// </summary>
    public class ResultRouteView : ViewBase
    {
        //==============================
        // public v2rc11
        //==============================
        public Image[]      routeImages;

        //==============================
        // Private Method v2rc11
        //==============================

        protected override IEnumerator Initialize()
        {
            // No setup; yields one frame only.
            yield return null;
        }

        //初期化処理その2(必要になったら）
        protected override IEnumerator InitializeLocalizingUI(){yield return null;}
        //終了処理
        protected override void Release(){}
    }
}
