/*
 * Asset holding the shared popup background sprites in three sizes and the confirm, cancel and
 * close button prefabs that popups use.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Common
{
    /// <summary>
    /// ポップアップ共通素材 (背景画像とボタンのプレハブ)
    /// </summary>
    public class CommonUIMaterials : ScriptableObject
    {
        public Sprite popupSmall;
        public Sprite popupMiddle;
        public Sprite popupLarge;

        public Button confrimButtonPref;
        public Button cancelButtonPref;
        public Button closeButtonPref;
        public Button closeSquareButtonPref;
    }
}
