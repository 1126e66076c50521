/*
 * Runs the profile screen: it reads the partner id, lists the asset bundles to load, creates
 * ProfileModel and waits for its profile response, then hands that model to each tab section. Tab
 * selection drives ChangeView, which shows one of four sections and calls its SetUp, so a
 * section's contents are rebuilt from the model each time its tab is chosen. The screen opens on
 * the top section and switches the BGM.
 */
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.MVC;
using CalbeTia.Object;
using CalbeTia.Sound;
using Brasatia.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;

namespace Brasatia.Profile
{
    public class ProfileController : ControllerBase
    {
        /// <summary>
        /// Tab indexes as emitted by profileView.tab; ChangeView compares the selected index
        /// against these four values.
        /// </summary>
        private const int TOP = 0;

        private const int TOTAL = 1;

        private const int COLLECT = 2;

        private const int TITLE = 3;

        /// <summary>
        /// プロフィール表示View
        /// </summary>
        public ProfileView profileView;

        /// <summary>
        /// データモデル
        /// </summary>
        private ProfileModel model;

        /// <summary>
        /// 現在選択中のパートナーid
        /// </summary>
        private int partner_id = 1;

        /// <summary>
        /// 事前初期化
        /// </summary>
        protected override IEnumerator PreInitialize()
        {
            // 選択中のパートナーidを取得し代入
            partner_id = GameData.Instance.responseHomeFirst.user.partner_id;
            return base.PreInitialize();
        }

        /// <summary>
        /// partner_id selects the character bundle; until PreInitialize has run it holds its
        /// default of 1.
        /// </summary>
        protected override string[] GetRequiredAssetBundles()
        {
            return new string[]
            {
                AssetbundleID.PROFILE,
                AssetbundleID.TITLEICON,
                AssetbundleID.BGM_COMMON,
                AssetbundleID.CHARACTER_COMMON(partner_id)
            };
        }

        protected override IEnumerator Initialize()
        {
            model = new ProfileModel();
            // Waits until the profile response has been stored, so every section given this model
            // below can read ResponseProfileData.
            yield return model.Initialize();

            // 画面初期化
            yield return profileView.DoInitialize();

            // モデルセット
            profileView.topInfoController.model = model;
            profileView.totalInfoController.model = model;
            profileView.collectInfoView.model = model;
            profileView.titleView.model = model;
            // AddTo ties the subscription to the tab's GameObject, so it is disposed when that
            // object is destroyed.
            profileView.tab.OnTabSelect.Subscribe(index => ChangeView(index)).AddTo(profileView.tab.gameObject);
            // Opens on the top section; ChangeView also calls that section's SetUp.
            ChangeView(TOP);
            SoundManager.ChangeBGM(SoundConfigure.GetCommonBgmId(BgmId.ID_00006_FORMATION));
        }

        protected override void Release()
        {
        }

        private void ChangeView(int index)
        {
            // Exactly one section stays active for an index from 0 to 3, and any other index hides
            // all four and sets none up; for example, index 2 activates only collectInfoView and
            // runs its SetUp.
            profileView.topInfoController.gameObject.SetActive(index == TOP);
            profileView.totalInfoController.gameObject.SetActive(index == TOTAL);
            profileView.collectInfoView.gameObject.SetActive(index == COLLECT);
            profileView.titleView.gameObject.SetActive(index == TITLE);
            if (index == TOP)
            {
                profileView.topInfoController.SetUp();
            }
            if (index == TOTAL)
            {
                profileView.totalInfoController.SetUp();
            }
            if (index == COLLECT)
            {
                profileView.collectInfoView.SetUp();
            }
            if (index == TITLE)
            {
                profileView.titleView.SetUp();
            }
        }
    }
}
