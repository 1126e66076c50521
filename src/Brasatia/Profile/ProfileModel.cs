/*
 * Holds the profile screen's server data and sends its edit requests. Initialize sends the profile
 * request and yields frames until the response handler stores the profile and sets _initialized,
 * so callers must wait on it before reading ResponseProfileData. Each edit method blocks input,
 * sends one request, and in the response handler updates local data, runs the caller's callback,
 * then unblocks input. Both places that store the mission list here filter it to ids of 100001 and
 * above and sort it by id.
 */
using System.Collections.Generic;
using Brasatia.Protocol.Profile;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Profile.Name;
using CalbeTia.CommunicationProtocol;
using Brasatia.Protocol.Profile.BirthdayDisplay;
using UnityEngine.Events;
using UnityEngine.Purchasing.MiniJSON;
using Brasatia.Protocol.Mission.Close;
using CalbeTia.Manager;
using System.Linq;
using System.Collections;
using CalbeTia.Object;
using Brasatia.Protocol.Profile.Title;
using Brasatia.Common;
using Brasatia.Protocol.Profile.Introduction;

namespace Brasatia.Profile
{
    public class ProfileModel : BrasatiaModelBase
    {
        /// <summary>
        /// Set to true only by the profile response handler; Initialize resets it to false before
        /// sending and then polls it.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// Assigned only when the profile response arrives, so it is null before that.
        /// </summary>
        public ResponseProfile ResponseProfileData { get; private set; }

        public IEnumerator Initialize()
        {
            _initialized = false;
            SendProfileRequest();
            // Polls once per frame with no timeout, then waits one more frame after the flag
            // flips.
            while (!_initialized)
            {
                yield return null;
            }
            yield return null;
        }
        /// <summary>
        /// プロフィールリクエスト送信
        /// </summary>
        private void SendProfileRequest()
        {
            var request = new RequestProfile();
            Protocol_Profile.Send(request, ReseiveProfileRequest);
        }
        /// <summary>
        /// プロフィールリクエスト受信
        /// </summary>
        /// <param name="res">レスポンス</param>
        private void ReseiveProfileRequest(ResponseCommon<ResponseProfile> res)
        {
            // The three cached lists from GameData go to the save helpers before the profile
            // itself is stored, and _initialized is set last so Initialize resumes only after all
            // four are done.
            SaveResponseHotoke(GameData.Instance.hotoke);
            SaveResponsEquip(GameData.Instance.equip);
            SaveResponsSeat(GameData.Instance.seat);
            SaveResponseProfile(res.data.result);
            _initialized = true;
        }
        /// <summary>
        /// プロフィールのデータを保存
        /// </summary>
        /// <param name="res">レスポンス</param>
        private void SaveResponseProfile(ResponseProfile res)
        {
            ResponseProfileData = res;
            // Drops missions with ids below 100001 and sorts the rest by mission_id ascending; for
            // example, ids 100003, 50, 100001 become 100001, 100003.
            ResponseProfileData.mission = ResponseProfileData.mission.Where(mission => mission.mission_id >= 100001).OrderBy(each => each.mission_id).ToList();
        }
        /// <summary>
        /// ユーザーネーム登録リクエスト
        /// </summary>
        public void SendUsernameProtocol(string name, UnityAction<ResponseCommon<ResponseProfileName>> callback)
        {
            var req = new RequestProfileName();
            req.name = name;
            SceneSystemManager.SetInputBlocking(true);
            // The callback gets the raw response and then input is unblocked; the name is not
            // copied into any local data here.
            Protocol_ProfileName.Send(req, res =>
            {
                callback(res);
                SceneSystemManager.SetInputBlocking(false);
            });
        }
        /// <summary>
        /// 称号変更リクエスト
        /// </summary>
        public void SendProfileTitleProtocol(int titleID1, int titleID2, UnityAction callback)
        {
            SceneSystemManager.SetInputBlocking(true);
            Protocol_ProfileTitle.Send(new RequestProfileTitle() { title_id1 = titleID1, title_id2 = titleID2 }, res =>
            {
                // The chosen ids are written to the cached user without reading the response, so
                // they replace the old slots whenever this handler runs.
                GameData.Instance.responseHomeFirst.user.title_id1 = titleID1;
                GameData.Instance.responseHomeFirst.user.title_id2 = titleID2;
                callback();
                SceneSystemManager.SetInputBlocking(false);
            });
        }
        /// <summary>
        /// 誕生日表示設定リクエスト
        /// </summary>
        public void SendBirthdayProtocol(int display, UnityAction callback)
        {
            SceneSystemManager.SetInputBlocking(true);
            Protocol_ProfileBirthdaydisplay.Send(new RequestProfileBirthdaydisplay() { birthday_display = display }, res =>
            {
                // Updates the stored profile's user so later reads see the new display setting
                // without another profile request.
                ResponseProfileData.user.birthday_display = display;
                callback();
                SceneSystemManager.SetInputBlocking(false);
            });
        }

        /// <summary>
        /// 称号獲得報告リクエスト
        /// </summary>
        public void SendMissionCloseRequest(UserMission selectMission, UnityAction<List<UserMissionReward>> callback)
        {
            SceneSystemManager.SetInputBlocking(true);
            // The single mission id is sent as a JSON array string; for example, mission 100002
            // becomes a one-element array holding "100002".
            Protocol_MissionClose.Send(new RequestMissionClose() { ids = new string[] { selectMission.mission_id.ToString() }.toJson() }, res =>
            {
                // On failure the error dialog is shown and the callback is not run.
                if (!res.IsSuccess)
                {
                    CalbeTia.CommonDialog.ShowDefaultErrorDialog();
                    SceneSystemManager.SetInputBlocking(false);
                    return;
                }
                // On success the mission list is replaced by the response's list, filtered and
                // sorted as in SaveResponseProfile, before the rewards are passed to the callback.
                ResponseProfileData.mission = res.data.result.mission.Where(mission => mission.mission_id >= 100001).OrderBy(misssion => misssion.mission_id).ToList();
                callback(res.data.result.rewards);
                SceneSystemManager.SetInputBlocking(false);
            });
        }
        /// <summary>
        /// 自己紹介リクエスト
        /// </summary>
        public void SendProtocolProfileSelfintroduction(string introduction, UnityAction<ResponseCommon<ResponseProfileIntroduction>> callback)
        {
            SceneSystemManager.SetInputBlocking(true);
            Protocol_ProfileIntroduction.Send(new RequestProfileIntroduction() { introduction = introduction }, res =>
            {
                // Stores the text the server returned rather than the argument, so GameData keeps
                // whatever the server sent back.
                GameData.Instance.responseHomeFirst.user.introduction = res.data.result.introduction;
                callback(res);
                SceneSystemManager.SetInputBlocking(false);
            });
        }


        /// <summary>
        /// missionidから詳細情報を取得
        /// サーバー側に登録されていない場合はmissionidだけ登録したデータを返す
        /// </summary>
        public UserMission GetUserMissionData(int missionId)
        {
            // Returns the stored entry, or a new UserMission with status 1 and zero progress when
            // the id is absent or stored with mission_id 0; for example, a missing 100005 yields
            // mission_id 100005 with status 1. The new object is not added to the list.
            var userMission = ResponseProfileData.mission.FirstOrDefault(each => each.mission_id == missionId);
            if (userMission == null || userMission.mission_id == 0)
            {
                userMission = new UserMission();
                userMission.mission_id = missionId;
                userMission.progress = 0;
                userMission.numerator = 0;
                userMission.status = 1;
            }
            return userMission;
        }
    }
}
