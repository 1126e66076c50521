/*
 * Links the set and buy tabs of the scenery screen. Awake gives each of the four buttons its sound
 * effect and forwards its click to ScenerySet or SceneryBuy. SetView gives both tabs the same id
 * list, and each tab is rendered and scrolled to the top right after its data is set.
 * scenerySetTabActive and sceneryBuyTabActive keep only one tab active at a time.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Scenery
{
    public class SceneryTabController : MonoBehaviour
    {
        [SerializeField]
        private ScenerySet scenerySet;
        [SerializeField]
        private SceneryBuy sceneryBuy;
        [SerializeField]
        private Button SetTabButton;
        [SerializeField]
        private Button BuyButton;
        [SerializeField]
        private Button BuyTabButton;
        [SerializeField]
        private Button ChangeButton;

        void Awake()
        {
            SetTabButton.SetPlaySE(CalbeTia.SeId.ID_00003_SELECT);
            BuyButton.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            BuyTabButton.SetPlaySE(CalbeTia.SeId.ID_00003_SELECT);
            ChangeButton.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);

            SetTabButton.onClick.AddListener(OnSetTabButtonClicked);
            BuyButton.onClick.AddListener(OnBuyButtonClicked);
            BuyTabButton.onClick.AddListener(OnBuyTabButtonClicked);
            ChangeButton.onClick.AddListener(OnChangeButtonClicked);
        }

        public void SetView(int[] sceneryIds)
        {
            // The order matters: RenderSceneryList walks the list that SetView builds, and the
            // scroll works on the icons that rendering creates.
            scenerySet.SetView(sceneryIds);
            scenerySet.RenderSceneryList();
            scenerySet.SetScrollListTop();

            sceneryBuy.SetView(sceneryIds);
            sceneryBuy.RenderSceneryList();
            sceneryBuy.SetScrollListTop();
        }

        private void OnBuyTabButtonClicked()
        {
            // The switch to the buy tab lives in ScenerySet, which also deactivates itself.
            scenerySet.OnBuyTabButtonClicked();
        }

        private void OnChangeButtonClicked()
        {
            scenerySet.OnChangeButtonClicked();
        }

        public void OnSetTabButtonClicked()
        {
            sceneryBuy.OnSetTabButtonClicked();
        }

        public void OnBuyButtonClicked()
        {
            sceneryBuy.OnBuyButtonClicked();
        }
        
        public void scenerySetTabActive()
        {
            CalbeTia.DebugUtil.Log("method=scenerySetTabActive", string.Empty);
            // Activating one tab deactivates the other.
            scenerySet.gameObject.SetActive(true);
            sceneryBuy.gameObject.SetActive(false);
        }
        public void sceneryBuyTabActive()
        {
            scenerySet.gameObject.SetActive(false);
            sceneryBuy.gameObject.SetActive(true);
        }
    }
}
