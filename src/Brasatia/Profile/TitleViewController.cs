/*
 * Drives the title screen by wiring the filter tab, the title list and the two equipped title
 * images to handlers. A tapped entry opens either a title popup or a mission popup, and popup
 * results become profile or mission requests through the model. Title changes and removals run
 * through ResultTitleSelectPopup and ReceiveProfileTitleProtocol. Claiming a reward runs through
 * MissinoPopupResult and ResponseMissionCloseRequest. After each reply, SetUp redraws the count,
 * the equipped titles and the list, reading equipped ids from
 * GameData.Instance.responseHomeFirst.user.
 */
using UnityEngine;
using Brasatia.Common;
using System.Collections.Generic;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;
using UniRx;
using System.Linq;
using UnityEngine.UI;
using Brasatia.Protocol;
using CalbeTia.Manager;

namespace Brasatia.Profile
{
    public class TitleViewController : MonoBehaviour
    {
        public TitleView view;
        public ProfileModel model;
        
        public void Initialize()
        {
            // Runs first so the tab and list are set up before their observables are subscribed
            // below.
            view.Initialize();

            view.filterTab.OnTabSelect.Subscribe((index) =>
            {
                FilterChange(index);
            }).AddTo(this);

            view.titleElementList.OnSelectMission.Subscribe((titleElement) =>
            {
                SelectMission(titleElement);
            }).AddTo(this);

            // Tapping an equipped title opens the remove popup for it; an empty slot holds id 0,
            // which RemoveTitle ignores.
            view.maintTitle.GetComponent<Button>().onClick.AsObservable().Subscribe((_) =>
            {
                RemoveTitle(view.maintTitle.titleID);
            }).AddTo(this);
            view.subtTitle.GetComponent<Button>().onClick.AsObservable().Subscribe((_) =>
            {
                RemoveTitle(view.subtTitle.titleID);
            }).AddTo(this);
        }

        void RemoveTitle(int titleID)
        {
            // 0 marks an empty slot, the same value SetUp uses to show the placeholder.
            if (titleID == 0)
            {
                return;
            }

            view.titleSelectPopup = Instantiate(view.titleSelectPopupPref);
            HeaderManager.SetFrontUI(view.titleSelectPopup.gameObject);
            // Zero offsets make the popup's edges coincide with its anchors once it is placed in
            // the front UI.
            view.titleSelectPopup.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            view.titleSelectPopup.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

            // The result subscription is added to the popup's GameObject, so it ends when
            // ResultTitleSelectPopup or ReceiveProfileTitleProtocol destroys the popup.
            view.titleSelectPopup.Initialize();
            view.titleSelectPopup.OnResult.Subscribe((result) =>
            {
                ResultTitleSelectPopup(result);
            }).AddTo(view.titleSelectPopup.gameObject);

            view.titleSelectPopup.SetRemoveMissionData(titleID);
        }

        void SelectMission(TitleElement titleElement)
        {
            // A CLOSE mission opens the popup for equipping its title as main or sub; any other
            // status opens the mission popup, where GET_REWARD can be sent.
            if (titleElement.Data.status == (int)MasterData.MissionStatus.CLOSE)
            {
                //インスタンス化
                view.titleSelectPopup = Instantiate(view.titleSelectPopupPref);
                HeaderManager.SetFrontUI(view.titleSelectPopup.gameObject);
                view.titleSelectPopup.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
                view.titleSelectPopup.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
                
                view.titleSelectPopup.Initialize();
                view.titleSelectPopup.SetMissionData(titleElement.Data, titleElement.TitleID);
                view.titleSelectPopup.OnResult.Subscribe((result) =>
                {
                    ResultTitleSelectPopup(result);
                }).AddTo(view.titleSelectPopup.gameObject);
            }else
            {
                //インスタンス化
                view.titleMissionPopup = Instantiate(view.titleMissionPopupPref);
                HeaderManager.SetFrontUI(view.titleMissionPopup.gameObject);
                view.titleMissionPopup.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
                view.titleMissionPopup.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
                
                view.titleMissionPopup.Initialize();
                view.titleMissionPopup.SetMissionData(titleElement.Data, titleElement.TitleID);
                view.titleMissionPopup.OnResult.Subscribe((result) =>
                {
                    MissinoPopupResult(result);
                }).AddTo(view.titleMissionPopup.gameObject);
            }
        }

        void ResultTitleSelectPopup(string result)
        {
            if (result == TitleSelectPopup.Result.SELECT_MAINTITLE)
            {
                // Choosing a title as main: if it is already the sub, the old main moves to sub,
                // so main 5, sub 7, choose 7 sends main 7, sub 5.
                int main = view.titleSelectPopup.TitleID;
                int sub = GameData.Instance.responseHomeFirst.user.title_id2;
                if (main == sub)
                {
                    sub = GameData.Instance.responseHomeFirst.user.title_id1;
                }

                model.SendProfileTitleProtocol(main, sub, ReceiveProfileTitleProtocol);
            }
            else if (result == TitleSelectPopup.Result.SELECT_SUBTITLE)
            {
                int main = GameData.Instance.responseHomeFirst.user.title_id1;
                // Mirror of the main case: main 5, sub 7, choose 5 as sub sends main 7, sub 5.
                int sub = view.titleSelectPopup.TitleID;
                if (main == sub)
                {
                    main = GameData.Instance.responseHomeFirst.user.title_id2;
                }

                model.SendProfileTitleProtocol(main, sub, ReceiveProfileTitleProtocol);
            }
            else if (result == TitleSelectPopup.Result.REMOVE_TITLE)
            {
                // Clears whichever slot holds the popup's title to 0 and keeps the other, so main
                // 5, sub 7, remove 7 sends 5 and 0.
                int main = GameData.Instance.responseHomeFirst.user.title_id1 == view.titleSelectPopup.TitleID ? 0 : GameData.Instance.responseHomeFirst.user.title_id1;
                int sub = GameData.Instance.responseHomeFirst.user.title_id2 == view.titleSelectPopup.TitleID ? 0 : GameData.Instance.responseHomeFirst.user.title_id2;

                model.SendProfileTitleProtocol(main, sub, ReceiveProfileTitleProtocol);
            }
            else if (result == CommonPopup.Result.CLOSE)
            {
                Destroy(view.titleSelectPopup.gameObject);
            }
        }

        void ReceiveProfileTitleProtocol()
        {
            // SelectMission is non-null only in the equip flow, which then shows the completion
            // panel, while the remove flow just closes the popup; both redraw the screen
            // afterwards.
            if (view.titleSelectPopup.SelectMission != null)
            {
                view.titleSelectPopup.SetCompleteTitleSelect();
            }else
            {
                Destroy(view.titleSelectPopup.gameObject);
            }
            SetUp();
        }

        void MissinoPopupResult(string result)
        {
            // The mission popup emits the same GET_REWARD string defined in
            // TitleSelectPopup.Result.
            if (result == TitleSelectPopup.Result.GET_REWARD)
            {
                model.SendMissionCloseRequest(view.titleMissionPopup.SelectMission, ResponseMissionCloseRequest);
            }
            else if (result == CommonPopup.Result.CLOSE)
            {
                Destroy(view.titleMissionPopup.gameObject);
            }
        }

        void ResponseMissionCloseRequest(List<UserMissionReward> rewards)
        {
            //達成画面に移行する
            view.titleMissionPopup.SetCompleteTitleMission();

            // First throws if no element with this mission id is in elementBuffer, so the list
            // must still hold the mission when the reply arrives.
            var element = view.titleElementList.elementBuffer.First((a) =>
            {
                return a.Data.mission_id == view.titleMissionPopup.SelectMission.mission_id;
            });

            UserMission userMission = view.titleMissionPopup.SelectMission;
            // Sets the status to CLOSE and pushes the popup's mission into that element before
            // SetUp refreshes the list and count.
            userMission.status = (int) MasterData.MissionStatus.CLOSE;
            
            element.SetData(view.titleMissionPopup.SelectMission);
            //レイアウト更新、この項目の削除とフィルター再設定
            SetUp();
        }

        void FilterChange(int index)
        {            
            // The filter comes from the tab's CurrentSelectIndex, which GetMissionList reads,
            // rather than from the index passed in.
            view.titleElementList.ChangeElement(GetMissionList());
        }

        public void SetUp()
        {
            // Same count as TitleView.SetUp: closed user missions over master missions with id
            // 100001 or above.
            view.titleCount.text = model.ResponseProfileData.mission.Count((each) =>
            {
                return each.status == (int) MasterData.MissionStatus.CLOSE;
            }).ToString() + "/" + MasterDataManager.Data.Mission.Count((each) =>
            {
                return each.mission_id >= 100001;
            }).ToString();
            
            // Each slot shows its placeholder when its id is 0 and its title image otherwise.
            view.maintTitleUnset.SetActive(GameData.Instance.responseHomeFirst.user.title_id1 == 0);
            view.maintTitle.gameObject.SetActive(GameData.Instance.responseHomeFirst.user.title_id1 != 0);

            // Load is skipped when the image is inactive in the hierarchy, which also happens
            // under an inactive parent even if the id is non-zero.
            if (view.maintTitle.gameObject.activeInHierarchy)
            {
                view.maintTitle.titleID = GameData.Instance.responseHomeFirst.user.title_id1;
                view.maintTitle.Load();
            }

            view.subtTitleUnset.SetActive(GameData.Instance.responseHomeFirst.user.title_id2 == 0);
            view.subtTitle.gameObject.SetActive(GameData.Instance.responseHomeFirst.user.title_id2 != 0);

            if (view.subtTitle.gameObject.activeInHierarchy)
            {
                view.subtTitle.titleID = GameData.Instance.responseHomeFirst.user.title_id2;
                view.subtTitle.Load();
            }
            
            //リストを要素を更新する
            if (view.titleElementList.elementBuffer.Count <= 0)
            {
                //最初のUP
                view.titleElementList.UpdateElement(GetMissionList(), true);
            }else
            {
                //リストのアイテムの状態を更新
                view.titleElementList.ChangeElement(GetMissionList());
            }
        }

        List<UserMission> GetMissionList()
        {
            // Keeps the master missions that IsTitleMission accepts, in master data order, and
            // maps each one to the user's record through the model.
            var missionList = MasterDataManager.Data.Mission.Where((each) =>
            {
                return MissionDataHelper.IsTitleMission(each.mission_id);
            }).Select((each) => { return model.GetUserMissionData(each.mission_id); }).ToList();

            // Tab index 1 keeps only CLOSE missions; any other index keeps the whole list.
            if (view.filterTab.CurrentSelectIndex == 1)
            {
                missionList = missionList.Where((each) => { return each.status == (int) MasterData.MissionStatus.CLOSE; }).ToList();
            }
            return missionList;
        }
    }
}
