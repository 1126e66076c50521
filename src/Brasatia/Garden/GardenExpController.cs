/*
 * Shows a garden level, the exp earned inside that level and a gauge toward the next level. Init
 * or AddExp stores the level and total exp, then ViewInit works out the display from the
 * GardenLevel master rows. The code treats each row's exp as the total needed to reach that level.
 * AddExp also plays a two-second level-up effect when the response reports a level gain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Brasatia.Protocol.Garden.Purchase;

namespace Brasatia.Garden
{
    public class GardenExpController : MonoBehaviour
    {
        public Text levelText;
        public Text expText;
        public Image expGauge;
        public GameObject levelUpEffect;
        private int level;
        private int exp;

        public void Init(int level, int exp)
        {
            this.level = level;
            this.exp = exp;
            ViewInit();
        }

        public void ViewInit()
        {
            levelText.text = level.ToString();
            int beforeNeedExp = MasterDataManager.Data.GardenLevel.FirstOrDefault(each => each.level == this.level).exp;
            // FirstOrDefault returns null for a missing level, such as the top level; the top level
            // shows the exp above its threshold with a full gauge.
            var nextLevel = MasterDataManager.Data.GardenLevel.FirstOrDefault(each => each.level == this.level+1);
            if (nextLevel == null)
            {
                expText.text = (this.exp - beforeNeedExp).ToString();
                expGauge.fillAmount = 1f;
                return;
            }
            int nextNeedExp = nextLevel.exp;
            // Both numbers are measured from the current level's threshold. With thresholds of 100
            // for level 3 and 250 for level 4 and a total exp of 160, the text is "60/150" and the
            // gauge is 0.4.
            expText.text = (this.exp - beforeNeedExp) + "/" + (nextNeedExp - beforeNeedExp);
            expGauge.fillAmount = ((float)this.exp - (float)beforeNeedExp) / ((float)nextNeedExp - (float)beforeNeedExp);
        }

        public void AddExp(ResponseGardenPurchaseGarden res)
        {
            level = res.level;
            exp = res.exp;
            if(res.up_level > 0)
            {
                // ViewInit below still runs right away, so the new numbers appear while the effect
                // is showing.
                StartCoroutine(LevelUp());
            }
            ViewInit();
        }
        
        System.Collections.IEnumerator LevelUp()
        {
            levelUpEffect.SetActive(true);
            yield return new WaitForSeconds(2);
            levelUpEffect.SetActive(false);
        }
    }
}
