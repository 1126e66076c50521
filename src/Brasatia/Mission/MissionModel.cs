/*
 * Holds the user's missions fetched from the server and sends the close request that claims
 * rewards. Initialize sends the get request and yields every frame until its callback stores the
 * list and sets the flag. The close request sends the ids of rows whose status is 2, stores the
 * returned list, pushes it to every row, and then calls back with the response and those ids.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using CalbeTia.CommunicationProtocol;
using CalbeTia.Manager;
using Brasatia.Protocol.DataFormat.Common;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Mission.Close;
using Brasatia.Protocol.Mission.Get;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing.MiniJSON;

namespace Brasatia.Mission
{
    /// <summary>
    /// ミッションのモデルクラス
    /// </summary>
    public class MissionModel : MonoBehaviour
    {
        /// <summary>
        /// ユーザーが持つミッションのリスト
        /// </summary>
        public List<UserMission> userMission;

        /// <summary>
        /// 初期化フラグ
        /// </summary>
        private bool _initialized = false;

        /// <summary>
        /// 初期化処理
        /// </summary>
        public IEnumerator Initialize()
        {
            // Reset so that a repeated Initialize waits for its own response.
            _initialized = false;
            SendMissionGetRequest();
            while (!_initialized)
            {
                yield return null;
            }

            yield return null;
        }

        /// <summary>
        /// ミッション取得リクエスト
        /// </summary>
        public void SendMissionGetRequest()
        {
            var request = new RequestMissionGet();
            SceneSystemManager.SetInputBlocking(true);
            Protocol_MissionGet.Send(request, (ResponseCommon<ResponseMissionGet> res) =>
            {
                // On failure the error dialog is shown and the callback returns before lifting
                // input blocking or setting the flag, so Initialize keeps yielding.
                if (!IsRequestSuccess(res.IsSuccess))
                {
                    return;
                }

                SceneSystemManager.SetInputBlocking(false);
                userMission = res.data.result.mission;
                _initialized = true;
            });
        }

        /// <summary>
        /// リクエスト成功判定
        /// </summary>
        /// <param name="IsSuccess">リクエスト成功判定</param>
        /// <returns>リクエスト成功判定</returns>
        private bool IsRequestSuccess(bool IsSuccess)
        {
            if (!IsSuccess)
            {
                // Shows the default error dialog on failure; the flag itself is returned
                // unchanged.
                CommonDialog.ShowDefaultErrorDialog(null);
            }

            return IsSuccess;
        }

        /// <summary>
        /// ミッションクローズリクエスト
        /// </summary>
        /// <param name="dataViewList">ミッションデータviewリスト</param>
        /// <param name="callback">コールバック（クローズ）</param>
        public void SendMissionCloseRequest(List<MissionDataView> dataViewList,
            UnityAction<ResponseCommon<ResponseMissionClose>, List<int>> callback)
        {
            var request = new RequestMissionClose();
            // The ids are taken once, before sending, from each row's status at that moment. The
            // request gets them as strings serialized with toJson, and the callback gets them as
            // ints.
            request.ids = dataViewList.Where(a => a.status == 2)
                .Select(a => a.mission_id.ToString()).ToArray().toJson();
            // If no row has status 2, both collections are empty and the request is still sent.
            var ids = dataViewList.Where(a => a.status == 2).Select(a => a.mission_id)
                .ToList();
            SceneSystemManager.SetInputBlocking(true);
            Protocol_MissionClose.Send(request, (ResponseCommon<ResponseMissionClose> res) =>
            {
                // On failure the error dialog is shown; otherwise every view is refreshed from the
                // response, and then the callback receives it together with the claimed ids.
                SceneSystemManager.SetInputBlocking(false);
                if (!IsRequestSuccess(res.IsSuccess))
                {
                    return;
                }

                userMission = res.data.result.mission;
                dataViewList.ForEach(each =>
                {
                    each.UpdateMission(userMission);
                });
                callback.Invoke(res, ids);
            });
        }
    }
}
