/*
 * Shows the player's rank on the result screen. Bind writes the level, fills the exp bar with
 * progress inside the current level and shows the exp still needed. It also copies the level and
 * exp into the shared GameData home response and asks the header to update. When the result
 * reports gained levels, a coroutine waits 45 frames, then turns on and plays the level-up
 * timeline. Initialize hides the rank-up animator, the rank-up image and that timeline, so they
 * appear only when this path turns them on.
 */
using Brasatia.Common.Master;
using Brasatia.Quest;
using System.Collections;
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.MVC;
using CalbeTia.Object;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Playables;

namespace Brasatia.Battle.Result
{
    /// <summary>
    /// 1/ リザルト画面のランク情報を表示する。
    /// 
    /// 2/ レベルアップ演出を表示する。
    /// </summary>
    public class ResultRankView : ViewBase
    {
        //==============================
        // public v2rc11
        //==============================
        public Image            rankExpImage;
        public Image            rankUpImage;
        public Text             playerLevelNum;
        public Text             nextExp;
        public Animator         rankUpAnimator;

        public PlayableDirector levelUpDirector;

        //==============================
        // Private Method v2rc11
        //==============================

        protected override IEnumerator Initialize()
        {
            rankUpAnimator.gameObject.SetActive(false);
            rankUpImage.gameObject.SetActive (false);
            levelUpDirector.gameObject.SetActive(false);

            yield return null;
        }

        protected override IEnumerator InitializeLocalizingUI(){yield return null;}
        protected override void Release(){}

        public void Bind(ResultPlayerData resultPlayer)
        {
            playerLevelNum.text = resultPlayer.level.ToString();

            // The master row for the current level gives the exp at which that level starts, which
            // is the lower bound of the bar.
            var levelMaster = MasterDataManager.Data.PlayerLevel.Find(each => each.level == resultPlayer.level);
            // Fill is progress from the level's start toward maxExp. Example: start 100, maxExp
            // 200, exp 150 gives (150-100)/(200-100) = 0.5.
            rankExpImage.fillAmount = ((float)resultPlayer.exp - levelMaster.exp) / ((float)resultPlayer.maxExp - levelMaster.exp);
            // Shows exp left to the next level, e.g. maxExp 200 and exp 150 gives "50".
            nextExp.text = (resultPlayer.maxExp - resultPlayer.exp).ToString();

            //ローカルデータも更新
            SingletonObject<GameData>.Instance.responseHomeFirst.user.level = resultPlayer.level;//30rc1
            SingletonObject<GameData>.Instance.responseHomeFirst.user.exp = resultPlayer.exp;//30rc1
            // Runs after both fields are written, so the header update sees the new level and exp.
            HeaderManager.controller.UpdateHeader();//30rc1

            //playarのLvUp演出
            if (resultPlayer.up_level > 0)
            {
                // Started on this component, so Unity stops it if this GameObject is deactivated
                // during the wait.
                StartCoroutine(SetPurifEffect());
            }
        }

        // プレイヤーランクアップ時の演出
        public IEnumerator SetPurifEffect()
        {
            // 完全に遅延させる
            yield return WaitForFrame(45);

            // The director object is turned on before Play because Initialize left it inactive.
            levelUpDirector.gameObject.SetActive(true);
            levelUpDirector.Play();
        }

        private IEnumerator WaitForFrame(int frames)
        {
            // Yields once per iteration, so the wait is counted in frames, not seconds, and its
            // length in time depends on frame rate. A count of 0 or less returns at once.
            for (int i = 0; i < frames; i++)
            {
                yield return null; // 1フレーム待機
            }
        }
    }
}
