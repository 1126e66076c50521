/*
 * Full-size viewer that shows one still at a time and steps through stillMasterList with the arrow
 * buttons. Callers fill stillMasterList and selectIndex, run Initialize, then Load a still. Each
 * arrow click moves selectIndex with wrap-around and starts SetImage, which downloads the still's
 * bundle before assigning the sprite. The back button runs BackAction and then hides the viewer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalbeTia;
using Brasatia.Common.Master;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Album
{
    /// <summary>
    /// 回想スチルの拡大ビューア（左右で同じリストの前後のスチルへ切り替える）
    /// </summary>
    public class StillWideViewBase : MonoBehaviour
    {
        public Image stillImage;
        public Button backButton;
        public Button leftArrowButton;
        public Button rightArrowButton;

        // 終了時のコールバック
        public Action BackAction;

        // 表示中のリストと位置
        [NonSerialized]
        public List<StillMaster> stillMasterList = new List<StillMaster>();
        [NonSerialized]
        public int selectIndex;

        private bool _isInitialized = false;

        /// <summary>
        /// Listeners are added only on the first run; adding them on every open would make each
        /// click fire several times.
        /// </summary>
        public virtual IEnumerator Initialize()
        {
            // 開くたびに呼ばれるので、ボタンの登録は初回のみ
            if (!_isInitialized)
            {
                _isInitialized = true;
                backButton.onClick.AddListener(OnBackButtonClicked);
                leftArrowButton.SetPlaySE(SeId.ID_00003_SELECT);
                leftArrowButton.onClick.AddListener(OnLeftArrowButtonClicked);
                rightArrowButton.SetPlaySE(SeId.ID_00003_SELECT);
                rightArrowButton.onClick.AddListener(OnRightArrowButtonClicked);
            }
            // 1枚だけなら切り替えない
            leftArrowButton.gameObject.SetActive(1 < stillMasterList.Count);
            rightArrowButton.gameObject.SetActive(1 < stillMasterList.Count);
            yield return null;
        }

        /// <summary>
        /// 指定のスチルを表示する
        /// </summary>
        public virtual void Load(StillMaster data, List<StillMaster> stillMasterList)
        {
            StartCoroutine(SetImage(data));
        }

        public virtual void OnBackButtonClicked()
        {
            // BackAction runs before the viewer is deactivated.
            if (BackAction != null) BackAction();
            gameObject.SetActive(false);
        }

        // 端では反対側の端へ回る
        private void OnLeftArrowButtonClicked()
        {
            // With 4 stills and selectIndex 0, a left click gives -1, which wraps to 3.
            selectIndex--;
            if (selectIndex < 0)
            {
                selectIndex = stillMasterList.Count - 1;
            }
            StartCoroutine(SetImage(stillMasterList[selectIndex]));
        }

        private void OnRightArrowButtonClicked()
        {
            // With 4 stills and selectIndex 3, a right click gives 4, which wraps to 0.
            selectIndex++;
            if (selectIndex >= stillMasterList.Count)
            {
                selectIndex = 0;
            }
            StartCoroutine(SetImage(stillMasterList[selectIndex]));
        }

        /// <summary>
        /// スチルのアセットバンドルを落としてから表示する
        /// </summary>
        private IEnumerator SetImage(StillMaster data)
        {
            // The bundle id and the asset name both come from still_file, so the sprite inside the
            // bundle shares the file's name. The download is awaited so that LoadAsset finds the
            // bundle already present.
            yield return AssetBundleManager.DownloadAssetBundles(new string[] { AssetbundleID.STILL(data.still_file) });
            stillImage.sprite = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.STILL(data.still_file), data.still_file);
        }
    }
}
