/*
 * Builds the battle result screen from a quest-finish response. SetDataInit hides the dialogs and
 * icons and clears every text, then rebuilds the party and reward lists from prefabs placed by the
 * layout constants below. When the player levels up, it also shows the level-up and clear-rank
 * icons. Button listeners added in Initialize send the player either to the friend request dialog
 * or back to the Home scene. The request button hands off to the controller, which calls
 * ShowFriendFinishDialog when the reply arrives. The handlers read resultData, so SetDataInit must
 * run before any tap.
 */
using CalbeTia.MVC;
using Brasatia.Common;
using Brasatia.Protocol.DataFormat.QuestData;
using Brasatia.Protocol.Quest.Finish;
using Brasatia.Protocol.Quest.Friend;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Battle
{
    public class BattleResultView : ViewBase
    {

        /// <summary>
        /// Party items form one row at y = -50, each placed 65 to the right of the previous one
        /// (width 60 plus margin 5).
        /// </summary>
        const float MEMBER_LIST_POSITION_TOP = -50; //メンバーリストの上位置
        const float MEMBER_LIST_POSITION_LEFT = 405;　//メンバーリストの左位置
        const float MEMBER_LIST_WIDTH = 60;　//メンバーリストの横幅
        const float MEMBER_LIST_MARGIN_X = 5; //メンバーリスト同士の横のマージン

        /// <summary>
        /// Reward items step 65 in x (width 60 plus margin 5) per column and 70 in y (height 60
        /// plus margin 10) per row.
        /// </summary>
        const float REWARD_LIST_POSITION_TOP = -50; //報酬リストの上位置
        const float REWARD_LIST_POSITION_LEFT = 405;　//報酬リストの左位置
        const float REWARD_LIST_WIDTH = 60;　//報酬リストの横幅
        const float REWARD_LIST_HEIGHT = 60;　//報酬リストの縦幅
        const float REWARD_LIST_MARGIN_Y = 10; //報酬リスト同士の縦のマージン
        const float REWARD_LIST_MARGIN_X = 5; //報酬リスト同士の横のマージン
        /// <summary>
        /// The number of reward items per row; at 2, the third item starts a new row.
        /// </summary>
        const int REWARD_LIST_MAX_COLUMN_COUNT = 2; //報酬リストの横に並ぶ最大数

        const float MISSION_LIST_POSITION_TOP = 0; //上位置
        const float MISSION_LIST_POSITION_LEFT = 0; //左位置
        const float MISSION_LIST_HEIGHT = 60; //リストアイテムの縦幅
        const float MISSION_LIST_MARGIN_Y = 2; //リスト同士の縦マージン

        /// <summary>
        /// バトルリザルトコントローラー
        /// </summary>
        public BattleResultController battleResultController;

        /// <summary>
        /// 確認ボタン
        /// </summary>
        public Button okButton;

        /// <summary>
        /// フレンド申請キャンセルボタン
        /// </summary>
        public Button friendCancelButton;

        /// <summary>
        /// フレンド申請ボタン
        /// </summary>
        public Button friendRequestButton;

        /// <summary>
        /// 申請確認ボタン
        /// </summary>
        public Button friendConfirmButton;

        /// <summary>
        /// エリア名
        /// </summary>
        public Text areaNameText;

        /// <summary>
        /// クエスト名
        /// </summary>
        public Text questNameText;

        /// <summary>
        /// 仏友ボーナス数量
        /// </summary>
        public Text friendBonusNumText;

        /// <summary>
        /// 経験値数量
        /// </summary>
        public Text expText;

        /// <summary>
        /// 隊長レベル
        /// </summary>
        public Text levelText;

        /// <summary>
        /// 申請する仏友名
        /// </summary>
        public Text friendNameText;

        /// <summary>
        /// 申請する仏友メッセージ
        /// </summary>
        public Text friendMessageText;

        /// <summary>
        /// 申請する仏友レベル
        /// </summary>
        public Text friendLevelText;

        /// <summary>
        /// 申請確認メッセージ
        /// </summary>
        public Text friendRequestMessageText;

        /// <summary>
        /// 申請完了仏友名
        /// </summary>
        public Text friendFinishNameText;

        /// <summary>
        /// 申請完了仏レベル
        /// </summary>
        public Text friendFinishLevelText;

        /// <summary>
        /// クリアランクオブジェ
        /// </summary>
        public GameObject clearRankIconsObj;

        /// <summary>
        /// レベルアップアイコンオブジェ
        /// </summary>
        public GameObject levelUpIcon;

        /// <summary>
        /// 隊長経験値グラフ
        /// </summary>
        public Slider expSlider;

        /// <summary>
        /// 仏友申請ダイアログビュー
        /// </summary>
        public GameObject friendRequestDialogView;

        /// <summary>
        /// 仏友申請完了ダイアログビュー
        /// </summary>
        public GameObject friendRequestFinishDialogView;

        /// <summary>
        /// 編成隊リスト
        /// </summary>
        public GameObject partyListItemPrefab;

        /// <summary>
        /// 報酬リスト
        /// </summary>
        public GameObject rewardListItemPrefab;

        /// <summary>
        /// ミッションリスト
        /// </summary>
        public GameObject missionListItemPrefab;

        /// <summary>
        /// 合流隊リスト格納オブジェクト
        /// </summary>
        public GameObject partyListAnchorObjrect;

        /// <summary>
        /// ドロップ報酬リスト格納オブジェクト
        /// </summary>
        public GameObject rewardListAnchorObjrect;

        /// <summary>
        /// ミッションリスト格納オブジェクト
        /// </summary>
        public GameObject missionListAnchorObjrect;

        /// <summary>
        /// バトルリザルト情報
        /// </summary>
        private ResponseQuestFinish resultData;
        
        /// <summary>
        /// 仏友申請詳細情報
        /// </summary>
        private ResponseQuestFriend friendReceiveData;

        /// <summary>
        /// 編成隊リスト
        /// </summary>
        public List<GameObject> currentCharacterListObjects;

        /// <summary>
        /// ドロップ報酬リスト
        /// </summary>
        public List<GameObject> currentRewardObjects;

        /// <summary>
        /// ミッションリスト
        /// </summary>
        public List<GameObject> currentMissionListObjects;

        /// <summary>
        /// Only registers the button listeners. Screen data arrives later through SetDataInit, so
        /// the handlers read resultData when tapped, not now.
        /// </summary>
        protected override IEnumerator Initialize()
        {
            viewInitialize();
            yield return null;
        }

        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        protected override void Release()
        {
            
        }

        /// <summary>
        /// View全体初期化処理
        /// </summary>
        private void viewInitialize(){
            //確認ボタンのタップイベント
            okButton.onClick.AddListener(()=>{
                //助っ人が存在し、仏友申請が受諾されていない場合は、仏友申請ダイアログを表示する
                if (resultData.common.helper.info.partner_id != 0 && resultData.common.helper.is_friend == 0) {
                    ShowFriendRequestDialog();
                } else {
                    // Destroy takes effect at the end of the frame, so the scene change on the
                    // next line still runs from this handler.
                    Destroy(gameObject);
                    CalbeTia.Manager.SceneSystemManager.ChangeScene("Home");
                }
            });

            //仏友申請のキャンセルボタンのタップイベント
            friendCancelButton.onClick.AddListener(()=>{
                // Declining the friend request leaves for Home without calling the friend API.
                Destroy(gameObject);
                CalbeTia.Manager.SceneSystemManager.ChangeScene("Home");
            });

            //仏友申請ボタンのタップイベント
            friendRequestButton.onClick.AddListener(()=>{
               // The coroutine runs on the controller, which sends the request, waits on the
               // model, then calls ShowFriendFinishDialog; each tap starts another request.
               battleResultController.StartCoroutine(battleResultController.SendFriendAPI());
            });

            //仏友申請完了ダイアログの確認ボタンのタップイベント
            friendConfirmButton.onClick.AddListener(()=>{
                // Leaves the finish dialog the same way as the other exits: destroy this view,
                // then load Home.
                Destroy(gameObject);
                CalbeTia.Manager.SceneSystemManager.ChangeScene("Home");
            });
        }

        /// <summary>
        /// リストアイテムのオブジェクトを初期化
        /// </summary>
        public void ResetList()
        {
            // SetPartyList places items from currentCharacterListObjects.Count, so clearing the
            // list first restarts the row at the left edge instead of after the old items.
            foreach (var obj in currentCharacterListObjects) {
                Destroy(obj);
            }
            currentCharacterListObjects.Clear();

            foreach (var obj in currentRewardObjects) {
                Destroy(obj);
            }
            currentRewardObjects.Clear();

            foreach (var obj in currentMissionListObjects) {
                Destroy(obj);
            }
            currentMissionListObjects.Clear();
        }

        /// <summary>
        /// 画面の初期化
        /// </summary>
        /// <param name="getResultData"></param>
        public void SetDataInit(ResponseQuestFinish getResultData) {

            //仏友申請ダイアログが表示されていたら非表示にする
            friendRequestDialogView.SetActive(false);

            //仏友申請完了ダイアログが表示されていたら非表示にする
            friendRequestFinishDialogView.SetActive(false);

            //レベルアップ表記を消す
            levelUpIcon.SetActive(false);

            //クリアランクアイコンを消す
            clearRankIconsObj.SetActive(false);

            //クエスト名・エリア名を消す
            questNameText.text = string.Empty;
            areaNameText.text = string.Empty;

            //仏友ボーナスと経験値数量を消す
            friendBonusNumText.text = string.Empty;
            expText.text = string.Empty;
            levelText.text = string.Empty;

            //仏友申請ダイアログの表示名・レベル表記・メッセージを初期化する
            friendRequestMessageText.text = string.Empty;
            friendNameText.text = string.Empty;
            friendLevelText.text = string.Empty;
            friendMessageText.text = string.Empty;
            
            //仏友申請完了ダイアログの表示名・レベル表記を消す
            friendFinishLevelText.text = string.Empty;
            friendFinishNameText.text = string.Empty;

            // Stored before the builders run, because SetPartyList, SetRewardList and the button
            // handlers all read resultData rather than taking a parameter.
            resultData = getResultData;

            //リストを初期化
            ResetList();
            
            // Builds party, then rewards, then missions; ResetList has already removed items from
            // any earlier call.
            SetPartyList();

            SetRewardList();

            SetMissionList();

            //隊長のレベルアップがあったらレベルバーとエフェクトを表示する
            if (resultData.common.player.up_level >= 1) {

                //隊長経験値ゲージを設定
                expSlider.maxValue = (float)resultData.common.player.exp;
                // Reached only when up_level is 1 or more. Max and value are both the player's
                // exp, so the bar is always drawn full.
                expSlider.value = (float)resultData.common.player.exp;

                //レベルアップ表記を表示
                levelUpIcon.gameObject.SetActive(true);

                //クリアランクを表示
                clearRankIconsObj.gameObject.SetActive(true);

                //クリアランクに合わせてアイコンを表示
                string clearRankStr = "Icon" + resultData.common.clear_rank.ToString();
                // Finds the icon child by name, e.g. clear_rank 3 looks up "Icon3". If no such
                // child exists, Find returns null and this line throws a NullReferenceException.
                clearRankIconsObj.transform.Find(clearRankStr).gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 編成隊リスト
        /// </summary>
        public void SetPartyList()
        {
            //リストの数の分Listアイテムを生成する
            int listCount = 0;
            // Spawns one item per party slot, in the slot list's order; listCount tracks the
            // position in that order for the leader check.
            foreach (FinishCommonPartySlot member in resultData.common.party.slot) {

                //リストアイテムを生成
                GameObject partyListObject = Instantiate (partyListItemPrefab);

                //リストアイテムの親を設定(RawからBlankに設定し直す)
                partyListObject.transform.SetParent (partyListAnchorObjrect.transform);

                //リストの場所を指定(横向きに並べて行く)
                float pX = MEMBER_LIST_POSITION_LEFT + (MEMBER_LIST_WIDTH * currentCharacterListObjects.Count) + (MEMBER_LIST_MARGIN_X * (currentCharacterListObjects.Count));
                float pY = MEMBER_LIST_POSITION_TOP;

                // SetParent keeps the world position by default, so scale and local position are
                // reset afterwards to the layout values.
                partyListObject.transform.localScale = new Vector3 (1, 1, 1);
                partyListObject.transform.localPosition = new Vector3 (pX, pY, 0);

                //公害値
                partyListObject.transform.Find("pollutionText").GetComponent<Text>().text = "" + member.pollution.ToString() + "/" + member.pollution_max.ToString();

                //レベル
                partyListObject.transform.Find("levelText").GetComponent<Text>().text = "LV." + member.level.ToString();

                //EXP
                partyListObject.transform.Find("expText").GetComponent<Text>().text = member.get_exp.ToString();

                //Expゲージ
                partyListObject.transform.Find("ExpGauge").GetComponent<Slider>().maxValue = member.exp;
                // Max and value are both member.exp, so this gauge always shows full; the earned
                // amount appears only as get_exp in expText.
                partyListObject.transform.Find("ExpGauge").GetComponent<Slider>().value = member.exp;
                
                //PollutionMaxゲージ
                partyListObject.transform.Find("PollutionGauge").GetComponent<Slider>().maxValue = member.pollution_max;
                // Pollution fills in proportion: with the slider minimum at 0, pollution 30 of
                // pollution_max 100 draws the bar at 30 percent.
                partyListObject.transform.Find("PollutionGauge").GetComponent<Slider>().value = member.pollution;

                //レベルアップがあれば表示
                if(member.up_level >= 1){
                    // Icons are only switched on here, never off, so a member without a level-up
                    // keeps whatever state the prefab's iconLevelUp child starts in.
                    partyListObject.transform.Find ("iconLevelUp").gameObject.SetActive (true);
                }
                
                //MVPであったら表示
                if(resultData.common.party.mvh_hotoke_id == member.hotoke_id){
                    // Every member whose hotoke_id equals the party's mvh_hotoke_id gets the MVP
                    // icon.
                    partyListObject.transform.Find ("iconMvp").gameObject.SetActive (true);
                }

                //隊長アイコンを表示
                if(listCount == 1) {
                    // The leader icon goes to the item at listCount 1, which is the second slot in
                    // iteration order.
                    partyListObject.transform.Find ("iconLeader").gameObject.SetActive (true);
                }

                // Tracking the item lets ResetList destroy it and raises the count used for the
                // next item's x.
                currentCharacterListObjects.Add(partyListObject);

                listCount++;
            }
        }

        /// <summary>
        /// 報酬リスト
        /// </summary>
        public void SetRewardList(){
            // The column and row counters are local, so reward positions do not depend on
            // currentRewardObjects the way party positions depend on their list.
            int columnCount = 0;
            int rowCount = 0;
            // Rewards fill rows of REWARD_LIST_MAX_COLUMN_COUNT; e.g. the fourth item (column 1, row
            // 1) sits at x = 405 + 65 = 470, y = -50 + 70 = 20.
            foreach (Brasatia.Protocol.DataFormat.Common.RewardInfo item in resultData.common.reward.normal) {
                //リストアイテムを生成
                GameObject rewardItemObject = Instantiate (rewardListItemPrefab);

                //リストアイテムの親を設定(RawからBlankに設定し直す)
                rewardItemObject.transform.SetParent (rewardListAnchorObjrect.transform);

                //リストの場所を指定(横向きに並べて行く)
                float pX = REWARD_LIST_POSITION_LEFT + (REWARD_LIST_WIDTH * columnCount) + (REWARD_LIST_MARGIN_X * (columnCount));
                // Each row adds height plus margin, so every new row's y is 70 more than the row
                // before it.
                float pY = REWARD_LIST_POSITION_TOP + (REWARD_LIST_HEIGHT * rowCount) + (REWARD_LIST_MARGIN_Y * (rowCount));

                rewardItemObject.transform.localScale = new Vector3 (1, 1, 1);
                rewardItemObject.transform.localPosition = new Vector3 (pX, pY, 0);

                //報酬数
                rewardItemObject.transform.Find("bonusNumText").GetComponent<Text>().text = "×" + item.object_quantity.ToString();

                // Tracked so that ResetList removes it on the next SetDataInit.
                currentRewardObjects.Add(rewardItemObject);

                columnCount++;
                //列数が規定数よりも多くなったら、次の行に並べる
                if (columnCount >= REWARD_LIST_MAX_COLUMN_COUNT){
                    columnCount = 0;
                    rowCount++;
                }
            }

            //仏友ボーナスがあったら表示
            if (resultData.common.reward.bonus.Count >= 1) {
                // Sums the bonus quantities into one label instead of listing them, e.g. bonus
                // entries of 3 and 2 show "×5".
                int bonusTotalNumber = 0;
                foreach (Brasatia.Protocol.DataFormat.Common.RewardInfo item in resultData.common.reward.bonus) {
                    bonusTotalNumber += item.object_quantity;
                }
                // When the bonus list is empty, this text keeps the empty string set in
                // SetDataInit.
                friendBonusNumText.text = "×" + bonusTotalNumber.ToString();
            }
        }

        /// <summary>
        /// ミッション一覧
        /// </summary>
        public void SetMissionList()
        {
            
        }
        
        /// <summary>
        /// 仏友申請ダイアログ表示
        /// </summary>
        public void ShowFriendRequestDialog() {
            
            //仏友申請ダイアログを表示
            friendRequestDialogView.SetActive(true);

            //仏友名を設定
            friendNameText.text = resultData.common.helper.info.name + "さん";

            //仏友のレベルを設定
            friendLevelText.text = "LV." + resultData.common.helper.info.level.ToString();

            //仏友のメッセージを設定
            friendMessageText.text = resultData.common.helper.info.introduction;

            //申請メッセージを設定
            friendRequestMessageText.text = "助っ人してくれた\n" + resultData.common.helper.info.name + "さんに仏友申請を送りますか？";
        }

        /// <summary>
        /// 仏友申請完了ダイアログを表示
        /// </summary>
        public void ShowFriendFinishDialog (ResponseQuestFriend getFriendReceiveData){
            //受け皿変数にデータを保存
            friendReceiveData = getFriendReceiveData;

            //仏友申請完了ダイアログを表示
            friendRequestFinishDialogView.SetActive(true);

            //仏友名を設定
            friendFinishNameText.text = friendReceiveData.name + "さん";

            //仏友のレベルを設定
            friendFinishLevelText.text = "LV." + friendReceiveData.level.ToString();
        }
    }
}
