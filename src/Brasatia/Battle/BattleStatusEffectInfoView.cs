/*
 * Holds the image references for a status effect display: ailment, effect type and remaining
 * turns. Both initialize coroutines just yield one frame, and Release does nothing.
 */
using System.Collections;
using CalbeTia.MVC;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Battle
{
    public class BattleStatusEffectInfoView : ViewBase
    {

        /// <summary>
        /// 状態異常
        /// </summary>
        public Image ailment;
        
        /// <summary>
        /// 効果種別
        /// </summary>
        public Image effectType;
        
        /// <summary>
        /// 残りターン数
        /// </summary>
        public Image turn;
        
        protected override IEnumerator Initialize()
        {
            yield return null;
        }

        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        protected override void Release()
        {
        }
    }

}
