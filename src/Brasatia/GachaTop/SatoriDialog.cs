/*
 * Dialog that shows a SATORI-mode gacha's detail image, the pickup hotoke's portrait and the step
 * progress. The caller fills gachaId, gachaStep, maxStep and hotokeId, then runs DoInitialize as a
 * coroutine. After that, the close button destroys the dialog.
 */
using System;
using System.Collections;
using CalbeTia;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.GachaTop
{
    /// <summary>
    /// 悟りモードの詳細ダイアログ（段階とピックアップの仏）
    /// </summary>
    public class SatoriDialog : MonoBehaviour
    {
        [SerializeField]
        private Button _closeButton;
        [SerializeField]
        private Image _detailImage;
        [SerializeField]
        private Image _charaImage;
        [SerializeField]
        private Text _stepText;

        [NonSerialized]
        public int gachaId;
        [NonSerialized]
        public int gachaStep;
        [NonSerialized]
        public int maxStep;
        [NonSerialized]
        public int hotokeId;

        /// <summary>
        /// 詳細画像と仏の立ち絵は、ガチャトップでダウンロード済みのバンドルから読む
        /// </summary>
        public IEnumerator DoInitialize()
        {
            // The asset name is the gacha id padded to eight digits, e.g. 123 becomes "00000123".
            string str_gachaId = string.Format("{0:D8}", gachaId);
            _detailImage.sprite = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.GACHA_SATORIDETAIL(gachaId), str_gachaId);
            _charaImage.sprite = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.CHARACTER_COMMON(hotokeId), "portrait_large");
            // Shown as the current step over the maximum, e.g. "2/5".
            _stepText.text = string.Format("{0}/{1}", gachaStep, maxStep);

            _closeButton.SetPlaySE(SeId.ID_00002_CANCEL);
            _closeButton.onClick.AddListener(() => { Destroy(gameObject); });
            yield return null;
        }
    }
}
