/*
 * Loads and runs the mail box screen. Initialize hides the canvas and turns off raycasts,
 * downloads the common prefab bundle, sends the mail list request, gives the view the hotoke and
 * equip icon prefabs, initializes the view and then polls until the model reports completion. It
 * then sorts the mails by creation time, oldest first, fills the view and fires
 * onEndProtocol_MailboxFetchSend, and shows the canvas only after that. SendReceiveAPI sends a
 * receive request, polls the same way and then shows the result dialog. The remaining methods
 * resolve names, bill types and filters through the model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalbeTia;
using CalbeTia.Manager;
using Brasatia.Common;
using Brasatia.Protocol.DataFormat.UserData;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.MailBox
{
    /// <summary>
    /// シーン管理
    /// </summary>
    public class MailBoxController : MonoBehaviour
    {
        [SerializeField]
        private Canvas canvas;

        [SerializeField]
        private GraphicRaycaster graphicRaycaster;

        public MailBoxView view;

        public MailBoxModel model;

        /// <summary>
        /// Starts as an empty lambda, so Initialize can call it without a null check.
        /// </summary>
        public Action onEndProtocol_MailboxFetchSend = () => { };

        public IEnumerator Initialize()
        {
            // 描画しない
            canvas.enabled = false;
            // The raycaster is turned off together with the canvas, so the hidden screen takes no
            // taps.
            graphicRaycaster.enabled = false;

            // アセットの読み込みを要求
            yield return AssetBundleManager.DownloadAssetBundles(new[]
            {
                AssetbundleID.COMMON_PREFAB
            }, false);

            // モデル初期化
            model = new MailBoxModel();
            // The request runs while the prefabs load and the view initializes; its completion is
            // polled further down.
            model.SendMailBoxRequest();

            GameObject hotokeIconPref = AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.COMMON_PREFAB, "HotokeIconPrefab");
            GameObject equipIconPref = AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.COMMON_PREFAB, "EquipIconPrefab");
            view.hotokeIcon = hotokeIconPref.GetComponent<HotokeIcon>();
            view.equipIcon = equipIconPref.GetComponent<EquipIcon>();

            // ビューを初期化
            yield return view.DoInitialize();

            // モデル通信完了まで待機
            while (!model.isComplete)
            {
                // Checks once per frame, with no limit on how many frames it waits.
                yield return null;
            }

            List<MailBoxData> currentDataList = model.GetAllMailBoxList();
            currentDataList.Sort((data1, data2) =>
            {
                // Sorts ascending by created_at, so the earlier mail comes first; both strings are
                // parsed again on every comparison, and a date that cannot be parsed throws.
                return DateTime.Compare(DateTime.Parse(data1.data.created_at), DateTime.Parse(data2.data.created_at));
            });

            // ビューの更新
            view.SetListInit(currentDataList);

            // 通信受信終了
            onEndProtocol_MailboxFetchSend();

            // 描画する
            canvas.enabled = true;
            graphicRaycaster.enabled = true;
        }

        public IEnumerator SendReceiveAPI(string receiveIds)
        {
            // Only the exact text "[]" counts as an empty id list; in that case input blocking is
            // released and no request is sent.
            if (receiveIds.Equals("[]"))
            {
                SceneSystemManager.SetInputBlocking(false);
                yield break;
            }

            model.SendMailBoxReceiveRequest(receiveIds);

            // モデル通信完了まで待機
            while (!model.isComplete)
            {
                yield return null;
            }

            // Input blocking is released on this path as well as on the empty path above, before
            // the result dialog opens.
            SceneSystemManager.SetInputBlocking(false);

            // 受領通知ポップアップ
            view.ShowResultDialog(model.GetAllMailBoxList(), model.GetAllMailBoxReceiveList());
        }

        public void SetFilter(List<bool> setFilterList)
        {
            model.SettingFilter(setFilterList);
        }

        // データネームを取得する
        public string GetDataName(int objectId, int objectType)
        {
            // FriendPoint uses a fixed label instead of a master lookup, and any object type
            // without a case returns an empty string.
            switch (objectType)
            {
                case (int)MailBoxReceiveObjectType.FriendPoint:
                    return "宝珠";

                case (int)MailBoxReceiveObjectType.Hotoke:
                    return model.GetHotokeMaster(objectId).name;

                case (int)MailBoxReceiveObjectType.Equip:
                    // 装備
                    return model.GetEquipMaster(objectId).name;

                case (int)MailBoxReceiveObjectType.Seat:
                    // 席
                    return model.GetSeatMaster(objectId).name;

                case (int)MailBoxReceiveObjectType.Consumable:
                    // 消費系
                    return model.GetConsumableMaster(objectId).name;

                case (int)MailBoxReceiveObjectType.Bill:
                    // 証書
                    return model.GetBillMaster(objectId).name;

                case (int)MailBoxReceiveObjectType.Furniture:
                    // 家具
                    return model.GetFurnitureMaster(objectId).name;

                case (int)MailBoxReceiveObjectType.Scenery:
                    // 背景
                    return model.GetSceneryMaster(objectId).name;

                case (int)MailBoxReceiveObjectType.Title:
                    // 称号
                    return model.GetTitleMaster(objectId).name;

                case (int)MailBoxReceiveObjectType.Scene:
                    // シーン
                    return model.GetSceneMaster(objectId).name;
            }

            return string.Empty;
        }

        /// <summary>
        /// 証書タイプで配っている報酬のためその証書タイプを知る
        /// </summary>
        /// <param name="billId"></param>
        /// <returns></returns>
        public int GetBillTypeByBillId(int billId)
        {
            // Assumes the bill id exists in the bill master, because the lookup result is used
            // without a check.
            return model.GetBillMaster(billId).type;
        }

        /// <summary>
        /// 絞込み情報取得
        /// </summary>
        /// <returns>絞込み情報</returns>
        public MailBoxFilter GetFilter()
        {
            return model.GetMailBoxFilter();
        }
    }
}
