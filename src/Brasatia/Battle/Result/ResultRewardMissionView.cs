/*
 * A view for one mission row on the result screen, with a circle image, mission text, a toggle and
 * a holder for one reward item. Initialize creates a ResultRewardItemView from the prefab under
 * the holder and waits for its DoInitialize. Every run of Initialize adds one more item instance,
 * and no reference to it is kept in a field.
 */
using System.Collections;
using CalbeTia;
using CalbeTia.MVC;
using Brasatia.Common.Master;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Battle.Result
{
    /// <summary>
    /// 1/ リザルト画面のMission情報を表示する。
    ///
    /// </summary>
    public class ResultRewardMissionView : ViewBase
    {
        //==============================
        // public v2rc11
        //==============================
        public Image                    circleImage;
        public Text                     missionText;
        public Toggle                   flowerToggle;
        public Transform                resultRewardItemViewHolder;//RewardItemのGameObject ViewはRewardItemの中にSetする
        public ResultRewardItemView     resultRewardItemViewPrefab; //ResultRewardItemViewのPrefab

        //==============================
        // Private Method v2rc11
        //==============================

        protected override IEnumerator Initialize()
        {
            // Parented to the holder so the item is laid out inside this row.
            var itemView = Instantiate(resultRewardItemViewPrefab, resultRewardItemViewHolder);
            yield return itemView.DoInitialize();
        }

        //初期化処理その2(必要になったら）
        protected override IEnumerator InitializeLocalizingUI(){yield return null;}
        //終了処理
        protected override void Release(){}
    }
}
