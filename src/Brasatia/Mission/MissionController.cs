/*
 * Scene controller for missions. It names the asset bundles it needs, switches the music and
 * downloads the reward bundles listed by MissionData. It then waits for the model to fetch the
 * user's missions from the server, and only after that hands the model to the view and runs the
 * view's setup.
 */
using System.Collections;
using CalbeTia;
using CalbeTia.MVC;
using CalbeTia.Sound;
using Brasatia.Mission;
using UnityEngine;

namespace Brasatia.Mission
{
    /// <summary>
    /// ミッション機能のコントローラクラス
    /// </summary>
    public class MissionController : ControllerBase
    {
        /// <summary>
        /// ミッションビュー
        /// </summary>
        public MissionView view = null;

        /// <summary>
        /// ミッションモデル
        /// </summary>
        public MissionModel model = null;

        /// <summary>
        /// コントローラーに必要なアセットバンドルの指定
        /// </summary>
        protected override string[] GetRequiredAssetBundles()
        {
            // Lists the common BGM bundle and the mission bundle for the controller base to load.
            return new string[] {
            CalbeTia.AssetbundleID.BGM_COMMON,
            AssetbundleID.MISSION,
        };
        }

        /// <summary>
        /// コントローラのセットアップメソッド
        /// </summary>
        protected override IEnumerator Initialize()
        {
            CalbeTia.Sound.SoundManager.ChangeBGM(SoundConfigure.GetCommonBgmId(BgmId.ID_00006_FORMATION));

            yield return AssetBundleManager.DownloadAssetBundles(MissionData.LoadRwardAssetBundles());

            yield return model.Initialize();

            // 各Viewのセットアップ
            view.Show(model);
            // Show must come before DoInitialize, because the view's setup builds its mission data
            // from model.userMission, which the model's request above has just filled.
            yield return view.DoInitialize();
            yield return null;
        }

        void ChangeInventoryView(int idx)
        {}
        
        /// <summary>
        /// コントローラのリリースメソッド
        /// </summary>
        protected override void Release()
        {}
    }
}
