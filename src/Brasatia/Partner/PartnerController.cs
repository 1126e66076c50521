/*
 * Drives the partner screen. It reads the current main and sub partner IDs from GameData, requests
 * the bundles those characters need, and then wires the view's buttons to mode changes and to
 * decision and removal handlers. Each decision or removal sends the change through PartnerModel
 * and updates the cached home response in GameData locally without waiting for the server
 * callback, then refreshes the view. Choosing a main or sub partner also stops the current voice,
 * plays that hotoke's partner voice with lip sync and changes the character's face. PreInitialize
 * has to run before GetRequiredAssetBundles, because the bundle list depends on the IDs it stores.
 */
using CalbeTia;
using CalbeTia.CommunicationProtocol;
using CalbeTia.Manager;
using CalbeTia.MVC;
using CalbeTia.Object;
using CalbeTia.Sound;
using Live2D.Cubism.Framework.MouthMovement;
using Brasatia.Common;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Home;
using Brasatia.Protocol.Hotoke;
using Brasatia.Protocol.User.Partner;
using Brasatia.Protocol.User.FavoriteEquip;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Brasatia.Partner
{

    public class PartnerController : ControllerBase
    {
        public PartnerView view;
        [System.NonSerialized]
        public PartnerModel model;
        /// <summary>
        /// Copied from GameData in PreInitialize and used only to choose which character bundles to
        /// load.
        /// </summary>
        private int partnerID;
        /// <summary>
        /// Zero means no sub partner is set, and then no bundles are requested for it.
        /// </summary>
        private int subPartnerID;

        protected override IEnumerator PreInitialize()
        {
            partnerID = SingletonObject<GameData>.Instance.responseHomeFirst.user.partner_id;
            subPartnerID = SingletonObject<GameData>.Instance.responseHomeFirst.user.sub_partner_id;
            yield return null;

        }
        protected override string[] GetRequiredAssetBundles()
        {
            var list = new List<string>()
            {
                AssetbundleID.COMMON,
                AssetbundleID.PARTNER,
                AssetbundleID.HOTOKEICON,
                AssetbundleID.CHARACTER_LIVE2D(partnerID),
                AssetbundleID.CHARACTER_COMMON(partnerID),
                AssetbundleID.EQUIPICON,
                AssetbundleID.COMMON_PREFAB,
                AssetbundleID.BGM_HOME,
            };
            // A sub partner ID of 0 skips both sub partner bundles. For example, sub 0 loads eight
            // bundles, while a nonzero sub loads ten.
            if (subPartnerID != 0)
            {
                list.Add(AssetbundleID.CHARACTER_LIVE2D(subPartnerID));
                list.Add(AssetbundleID.CHARACTER_COMMON(subPartnerID));
            }

            return list.ToArray();
        }
        protected override IEnumerator Initialize()
        {
            HeaderManager.controller.headerVisible = true;
            // The model is created before the view initializes, so the handlers hooked below can
            // call it.
            model = new PartnerModel();

            // The view finishes its own setup before buttons are hooked, because the handlers use
            // view members such as the sort lists.
            yield return view.DoInitialize();

            // ボタンフック

            view.BackButton.onClick.AddListener(() =>
            {
                SceneSystemManager.ChangeScene(SceneID.HOME);
            });

            view.MainPartnerButton.onClick.AddListener(() =>
            {
                view.ChangeModeView(CURRENT_MODE.HOTOKE);
            });
            view.SubPartnerButton.onClick.AddListener(() =>
            {
                view.ChangeModeView(CURRENT_MODE.SUB_HOTOKE);
            });
            view.JintsuPartnerButton.onClick.AddListener(() =>
            {
                view.ChangeModeView(CURRENT_MODE.JINTSU);
            });

            view.HotokeDecisionButton.onClick.AddListener(() =>
            {
                HotokeDecision();
            });

            view.SubHotokeDecisionButton.onClick.AddListener(() =>
            {
                SubHotokeDecision();
            });
            view.partnerJintsu.jintsuDecisionButton.onClick.AddListener(() =>
            {
                JintsuDecision();
            });
            view.partnerSettingView.JintsuRemoveButton.onClick.AddListener(() =>
            {
                RemoveJintsu();
            });
            view.partnerSettingView.SubPartnerRemoveButton.onClick.AddListener(() =>
            {
                RemoveSubHotoke();
            });

            view.BackButton.SetPlaySE(SeId.ID_00002_CANCEL);
            view.HotokeDecisionButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            view.SubHotokeDecisionButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            view.partnerJintsu.jintsuDecisionButton.SetPlaySE(SeId.ID_00001_CONFIRM);

            // The screen starts with no mode selected, once every handler is in place.
            view.ChangeModeView(CURRENT_MODE.NONE);

        }

        protected override void Release()
        {


        }

        /// <summary>
        /// Position 1 is the main partner slot, and SubHotokeDecision sends 2 for the sub slot.
        /// This reads selectedHotokeData directly, so a hotoke has to be selected before the
        /// decision button is pressed.
        /// </summary>
        private void HotokeDecision()
        {

            model.SendPartner(1,
                              view.hotokeSortBase.selectedHotokeData.HotokeID);

            // GameData is updated right away rather than in the server callback, so anything
            // reading partner_id sees the new value immediately.
            SingletonObject<GameData>.Instance.responseHomeFirst.user.partner_id = view.hotokeSortBase.selectedHotokeData.HotokeID;

            view.ChangePartner(view.hotokeSortBase);
            // The current voice is stopped before the new partner voice starts, so the two don't
            // overlap.
            view.lipSyncManager.Stop(SoundType.VOICE);
            view.lipSyncManager.Play(SoundConfigure.GetCommonVoiceId(view.hotokeSortBase.selectedHotokeData.HotokeID, VoiceId.ID_00901_PARTNER));
            view.character.FaceChange(VoiceId.ID_00901_PARTNER, view.hotokeSortBase.selectedHotokeData.HotokeID);
        }

        private void SubHotokeDecision()
        {
            model.SendPartner(2,
                              view.subHotokeSortBase.selectedHotokeData.HotokeID);

            SingletonObject<GameData>.Instance.responseHomeFirst.user.sub_partner_id = view.subHotokeSortBase.selectedHotokeData.HotokeID;

            view.ChangePartner(view.subHotokeSortBase);
            view.lipSyncManager.Stop(SoundType.VOICE);
            view.lipSyncManager.Play(SoundConfigure.GetCommonVoiceId(view.subHotokeSortBase.selectedHotokeData.HotokeID, VoiceId.ID_00901_PARTNER));
            view.character.FaceChange(VoiceId.ID_00901_PARTNER, view.subHotokeSortBase.selectedHotokeData.HotokeID);
        }

        private void RemoveSubHotoke()
        {

            // The slot is cleared locally first, so PartnerCheck reads the zeroed sub_partner_id
            // and hides the sub slot and its remove button.
            SingletonObject<GameData>.Instance.responseHomeFirst.user.sub_partner_id = 0;
            view.subHotokeSortBase.selectedHotokeData = null;
            // Sends 0 for slot 2, the same value used locally to mean no sub partner.
            model.SendPartner(2, 0);
            StartCoroutine(view.partnerSettingView.PartnerCheck());
        }

        private void JintsuDecision()
        {
            // Sends the serial ID of the selected equipment, not a hotoke ID.
            model.SendJintsu(view.equipSortBase.selectedEquipData.SerialID);
            view.ChangeJintsu();
        }

        private void RemoveJintsu()
        {
            // A serial of 0 marks no favorite equipment, matching the 0 sent to the server below.
            SingletonObject<GameData>.Instance.responseHomeFirst.user.favorite_equip_serial_id = 0;
            view.equipSortBase.selectedEquip.Value = null;
            model.SendJintsu(0);
            StartCoroutine(view.partnerSettingView.PartnerCheck());
            view.SelectedJintsu(null);
            view.ChangeJintsu();
        }

        /// <summary>
        /// Builds one voice bundle name per hotoke in GameData, in list order.
        /// </summary>
        private List<string> SetVoiceList()
        {
            var voiceList = new List<string>();
            SingletonObject<GameData>.Instance.hotoke.ForEach(a =>
             {
                 voiceList.Add(SoundConfigure.GetCommonVoiceBundleName(a.hotoke_id));
             }
             );
            return voiceList;
        }

        /// <summary>
        /// The sound-level bundle is downloaded first because GetMouthDataList loads the level text
        /// from it. Then the partner voice plays and the mouth moves from those levels.
        /// </summary>
        private IEnumerator StartVoiceWebGL(int charaId, string voiceId)
        {
            SoundManager.Stop(SoundType.VOICE);
            yield return AssetBundleManager.DownloadAssetBundles(new[] { AssetbundleID.CHARACTER_SOUNDLEVEL(charaId) });
            SoundManager.Play(SoundConfigure.GetCommonVoiceId(charaId, VoiceId.ID_00901_PARTNER));
            view.lipSyncManager.PlayLipSyncWebGL(GetMouthDataList(charaId, voiceId), view.character.GetComponent<CubismMouthController>());
        }

        private List<float> GetMouthDataList(int charaId, string voiceId)
        {
            string playVoiceId = voiceId;
            TextAsset textAsset = AssetBundleManager.LoadAsset<TextAsset>(AssetbundleID.CHARACTER_SOUNDLEVEL(charaId), playVoiceId);
            // The asset is a comma-separated list of numbers, so "0.1,0.5,0" gives 0.1, 0.5 and 0.
            // float.Parse throws on any entry that is not a number, including an empty one left by
            // a trailing comma.
            string[] levels = textAsset.text.Split(',');
            List<float> dataList = new List<float>();
            levels.ToList().ForEach(a =>
            {
                dataList.Add(float.Parse(a));
            });

            return dataList;
        }

    }

}
