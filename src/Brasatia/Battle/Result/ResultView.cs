/*
 * Runs the top level of the result screen. Initialize changes the BGM, feeds the party data to the
 * MVH view, hides both sub-views, hands the model and this view's transform to the exp controller
 * and waits for its setup. It then wires the MVH next button to NextView. It either skips straight
 * to NextView or shows the MVH performance. NextView swaps the MVH view for the exp view.
 * resultModel and viewTransform must be assigned in code before Initialize runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using CalbeTia.MVC;
using CalbeTia.Object;
using CalbeTia.Sound;
using Brasatia.Common;
using Brasatia.Protocol.DataFormat.QuestData;
using Brasatia.Quest;
using UniRx;
using UnityEngine;

namespace Brasatia.Battle.Result
{
    /// <summary>
    /// リザルト画面全体のView
    /// </summary>
    public class ResultView : ViewBase
    {
        //==============================
        // public v2rc11
        //==============================
        public UnityEngine.UI.Image bGColorFillImage;
        public UnityEngine.UI.Image bGHeaderImage;
        public UnityEngine.UI.Image bGImage;
        public MVHView  mvhView;// リザルト画面MVH表示
        public ExpController expController;
        /// <summary>
        /// NonSerialized, so the Inspector never sets this; code must assign it before Initialize
        /// reads it.
        /// </summary>
        [NonSerialized]
        public ResultModel  resultModel;
        [NonSerialized]
        public Transform viewTransform;

        //==============================
        // リザルトViewの初期化
        //==============================
        // publicなInitializeはViewBaseにあるので触らない
        protected override IEnumerator Initialize()
        {
            SoundManager.ChangeBGM(SoundConfigure.GetCommonBgmId(BgmId.ID_00006_FORMATION), 0f, 1f, null);
            
            // MVHはどのクエリタイプでもResultViewを呼び出すので最初に初期化しておく
            mvhView.Data = resultModel.responseQuestFinish.party;
            // Reads resultModel at once, so resultModel must already be assigned.
            mvhView.Initialize();

            //ビューの要素を初期化(出力したくない個所は初期化を行わないので表示されない)
            expController.gameObject.SetActive(false);
            // Both sub-views start hidden; only the branch below decides which one appears.
            mvhView.gameObject.SetActive(false);

            //リザルト内でのミッション達成結果画面
            expController.model = resultModel;
            expController.baseTransform = viewTransform;

            // Waits for the exp controller's setup, so it is ready even if NextView runs right
            // after.
            yield return StartCoroutine(expController.Initialize());
            // クリックしたら次のViewへ
            mvhView.nextButton.OnClickAsObservable().Subscribe(_ => NextView()).AddTo(this);
            mvhView.nextButton.SetPlaySE(SeId.ID_00003_SELECT);

            
            //MVHが取得できていないもしくはPartyMemberが取得できていなかったらMVH演出をスキップしてRewardへ
            if (resultModel.responseQuestFinish.party.titles.Count(each=>each.hotoke_id!=0)==0 &&
                resultModel.responseQuestFinish.party.mvh_hotoke_id == 0)
            {
                NextView();
            }//それ以外は演出を出す
            else
            {
                mvhView.gameObject.SetActive(true);
                mvhView.Show();
            }
        }

        /// <summary>
        /// リザルト内で表示が独立しているのがMVHの表示とGEXP,EXPなどの表示
        /// MVHは演出メインで表示に重きを置かない
        /// 表示と演出を区別したときにMVHは独立させる
        /// </summary>
        private void NextView()
        {
            // Hides MVH first so only the exp view is visible after the swap.
            mvhView.gameObject.SetActive(false);
            expController.gameObject.SetActive(true);
            expController.Show();
        }
        
        //初期化処理その2(必要になったら）
        protected override IEnumerator InitializeLocalizingUI(){yield return null;}
        //終了処理
        protected override void Release(){}
        
    }
}
