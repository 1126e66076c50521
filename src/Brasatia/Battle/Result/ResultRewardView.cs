/*
 * Fills the reward part of the result screen. SetResponseData merges normal and bonus rewards by
 * object id and type, sends them to the reward list and binds each element's Animator to a
 * timeline track named Item1, Item2 and so on. Missions go to one of two node lists, bound to
 * tracks Mission1, Mission2 and so on. The friend panel is shown only when a partner exists. Show
 * plays the timeline, so SetResponseData should finish first for the tracks to have their
 * animators.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CalbeTia;
using CalbeTia.Object;
using Brasatia.Protocol.DataFormat.QuestData;
using Brasatia.Quest;
using Brasatia.Protocol.DataFormat.Common;
using System.Collections;
using Brasatia.Common;
using System.Linq;
using CalbeTia.MVC;
using UnityEngine.Playables;

namespace Brasatia.Battle.Result
{
    /// <summary>
    /// リザルト画面の報酬、ミッション、フレンド情報を表示する。
    /// </summary>
    public class ResultRewardView : ViewBase
    {
        // public
        public PlayableDirector             playableDirector;
        public RewardElementList            rewardElementList;// リワードのリスト
        // ミッション報酬演出Obj
        public MissionRewardNodeList        missionRewardNodeList;
        public HotokeMissionRewardNodeList  hotokeMissionRewardNodeList;
        // フレンド表示
        public ResultFriendView resultFriendView;
        /// <summary>
        /// Neither buffer array is read or written by the methods here.
        /// </summary>
        private ResultRewardItemView[] resultRewardItemViewBuffer;//リザルト報酬の表示パーツ（ResultRewardItemViewの配列）
        private ResultRewardMissionView[] resultRewardMissionViewBuffer;//ミッション報酬の表示パーツ（ResultRewardMissionViewの配列）

        //privateの初期化はここでだけ行う
        protected override IEnumerator Initialize()
        {
            // The reward list is set up synchronously; the friend view's initialization is
            // awaited.
            rewardElementList.Initialize();
            yield return resultFriendView.DoInitialize();
        }

        //初期化処理その2(必要になったら）
        protected override IEnumerator InitializeLocalizingUI(){yield return null;}
        //終了処理
        protected override void Release(){}

        //リザルトアニメーションを再生する
        public void Show()
        {
            // Plays the timeline whose tracks SetResponseData bound.
            playableDirector.Play();
        }

        /// <summary>
        /// リザルトの報酬
        /// リザルトのミッションの報酬
        /// リザルトのフレンド
        /// </summary>
        /// <param name="reward"></param>
        /// <param name="helper"></param>
        /// <returns></returns>
        public IEnumerator SetResponseData(QuestReward reward ,FinishCommonHelper helper)
        {
            //---------------------------------------------
            // リワードの処理
            //---------------------------------------------

            // 通常と追加報酬を1つのリストにまとめる。
            Dictionary<string, RewardInfo> tmp = new Dictionary<string, RewardInfo>();
            // Normal rewards come first, then bonus rewards, so a duplicate's first copy comes
            // from the normal list when it is there.
            List<RewardInfo> rewardList = reward.normal.Concat(reward.bonus).ToList();

            //---------以下は報酬を結合するため（XrayとかキモチャームはBattleで+1されているため)---------
            foreach (var data in rewardList)
            {
                // キーを作成
                string key = data.object_id.ToString() + data.object_type.ToString();
                // 辞書にキーが存在していたら
                if (tmp.ContainsKey(key))
                {
                    // RewardInfo is a class, so this adds the quantity into the first matching
                    // object itself, which is also the object held in reward.normal or
                    // reward.bonus.
                    tmp[key].object_quantity += data.object_quantity;
                }
                else
                {
                    // The first entry for a key is stored. Example: two entries with the same id
                    // and type and quantities 1 and 2 become one element showing 3.
                    tmp[key] = data;
                }
            }

            rewardElementList.UpdateElement(tmp.Select(each => each.Value).ToList(), true);

            // アニメーションのIDを取得、リザルト画面に配置
            for (var i = 0; i < rewardElementList.elementBuffer.Count(); i++)
            {
                // Element index 0 is bound to track "Item1". Tracks with no matching element stay
                // unbound.
                playableDirector.Bind(string.Format("Item{0}", i + 1), rewardElementList.elementBuffer[i].GetComponent<Animator>());
            }
            
            //---------------------------------------------
            // ミッションの処理(hotokeリザルトの時はミッションBarないのでSkip)
            //---------------------------------------------
            if (!SingletonObject<QuestSallyData>.Instance.isHotoke)
            {
                // Event quests pass an empty list, so no mission nodes are filled.
                var missionList = SingletonObject<QuestSallyData>.Instance.isEvent 
                    ? new List<QuestMissionData>() 
                    : SingletonObject<QuestSallyData>.Instance.questData.questMissionDataList;
                missionRewardNodeList.UpdateElement(missionList, true);

                // アニメーションのIDを取得、リザルト画面に配置
                for (var i = 0; i < missionRewardNodeList.elementBuffer.Count(); i++)
                {
                    // Both branches use the same "Mission" track names, so one timeline serves
                    // either node list.
                    playableDirector.Bind(string.Format("Mission{0}", i + 1), missionRewardNodeList.elementBuffer[i].GetComponent<Animator>());
                }
            }
            else
            {
                var missionList = SingletonObject<QuestSallyData>.Instance.charQuestData.questMissionDataList;
                hotokeMissionRewardNodeList.UpdateElement(missionList, true);

                // アニメーションのIDを取得、リザルト画面に配置
                for (var i = 0; i < hotokeMissionRewardNodeList.elementBuffer.Count(); i++)
                {
                    // Same naming as the normal branch, but bound to the hotoke node list's
                    // elements.
                    playableDirector.Bind(string.Format("Mission{0}", i + 1), hotokeMissionRewardNodeList.elementBuffer[i].GetComponent<Animator>());
                }
                
            }

            // Logs whether helper.info exists. The next check reads helper.info.partner_id, so
            // info must be set.
            Debug.Log("helper:"+(helper.info!=null));
            // フレンド報酬があるとき
            if (helper.info.partner_id != 0)
            {
                resultFriendView.gameObject.SetActive(true);
                resultFriendView.otherUserData = helper.info;
                resultFriendView.hotokeIcon.Load(MasterDataManager.Data.Hotoke.Find(each => each.hotoke_id == helper.info.partner_id), false); //アイコン
                // The request button appears only when the helper is requestable and not already a
                // friend. Both values go through Convert.ToBoolean.
                resultFriendView.friendReqButton.gameObject.SetActive(Convert.ToBoolean(helper.is_requestable) && !Convert.ToBoolean(helper.is_friend));
                // Set on every call, so an earlier disabled state does not carry over.
                resultFriendView.friendReqButton.interactable = true;
                resultFriendView.level.text = string.Format("Lv {0}", helper.info.level);
                resultFriendView.userName.text = helper.info.name;
            }
            else
            {
                resultFriendView.gameObject.SetActive(false);
            }

            // All work above runs at once; the method then yields one frame.
            yield return null;
        }
    }
}
