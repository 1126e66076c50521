/*
 * Holds the garden top screen's buttons and images as public references for other code to wire up.
 * Its setup and localization coroutines each only yield one frame, and release does nothing.
 */
using CalbeTia.MVC;
using Brasatia;
using Brasatia.Garden;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Garden
{
    public class GardenTopUIView : ViewBase
    {
        public Button dutyButton;               // 御用達ボタン
        public Button visitRandomFriendButton;  // ランダムフレンドボタン
        public Button visitFriendButton;        // フレンドボタン
        public Button screenShotButton;         // スクショボタン
        public Button cameraZoomInButton;       // 拡大
        public Button cameraZoomOutButton;      // 縮小
        public Button hideUIButton;             // 画面を隠すボタン
        public Button editLayoutButton;         // 編集ボタン
        public Button backButton;               // もどるボタン
        public Button honzonButton;             // 本尊ボタン

        public Image footerImage;
        public Image gardenTopUIView;

        /// <summary>
        /// Performs no setup; it only yields a single frame before finishing.
        /// </summary>
        protected override IEnumerator Initialize()
        {
            yield return null;
        }

        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        /// <summary>
        /// Nothing is released because this view subscribes to nothing and creates nothing.
        /// </summary>
        protected override void Release()
        {
        }
    }
}
