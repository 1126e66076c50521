/*
 * Debug overlay for the battle scene. Start turns on its canvas, hides the debug panel, and
 * connects toggles and buttons to the background controller, the battle model's members and the
 * screen resolution. Update refreshes an FPS label every frame. Attack and skill lines are
 * appended to a log field through the public methods, and ClearOutputDebugText empties it. The
 * background controller is found on first use and cached.
 */
using Brasatia.Protocol.DataFormat.QuestData;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Battle
{
    public class BattleSceneDebugger : MonoBehaviour
    {
        private BattleBackgroundController _bbc;

        public BattleController controller;
        public GameObject ui;

        public Text fpsText;

        public Toggle showDebugUIToggle;
        public GameObject debugUI;

        public Toggle bgControlToggle;
        public Toggle bgVisibleToggle;
        public Toggle uiVisibleToggle;

        public Button addJintsuButton;
        
        public Button defaultResolutionButton;
        public Button halfResolutionButton;

        public Button randomBuildingButton;
        public Button sameBuildingButton;

        public InputField buildingIndex;

        public InputField debugLogText;
        public Button clearAttacklogButton;

        private bool showUI = false;

        /// <summary>
        /// Calls FindObjectOfType only when the cache is null, which under Unity's equality also
        /// covers a destroyed object; otherwise it reuses the cached reference.
        /// </summary>
        BattleBackgroundController bbc
        {
            get
            {
                if (_bbc == null)
                {
                    _bbc = FindObjectOfType<BattleBackgroundController>();
                }

                return _bbc;
            }
        }

        private void Start()
        {
            GetComponent<Canvas>().enabled = true;

            // The initial hidden state is set before any listener is added, so these assignments
            // cannot trigger the handlers below.
            showDebugUIToggle.isOn = false;
            debugUI.SetActive(false);
            debugLogText.gameObject.SetActive(false);
            clearAttacklogButton.gameObject.SetActive(false);
            showDebugUIToggle.onValueChanged.AddListener((showUI) =>
            {
                debugUI.SetActive(showUI);
                debugLogText.gameObject.SetActive(showUI);
                clearAttacklogButton.gameObject.SetActive(showUI);
            });

            // Turning bgControl off disables only the controller component, while bgVisible
            // deactivates its whole GameObject.
            bgControlToggle.onValueChanged.AddListener(showUI => bbc.enabled = showUI);
            bgVisibleToggle.onValueChanged.AddListener(showUI => bbc.gameObject.SetActive(showUI));
            uiVisibleToggle.onValueChanged.AddListener(showUI => ui.SetActive(showUI));

            // Adds one to the gauge of each non-null member, clamped to 0..gauge_max; e.g. 4 of 5
            // becomes 5, and 5 of 5 stays 5.
            addJintsuButton.onClick.AddListener(() => controller.model.members.Where(a => a != null).ToList().ForEach(a => a.gauge.Value = Mathf.Clamp(a.gauge.Value + 1, 0, a.gauge_max)));

            defaultResolutionButton.onClick.AddListener(()=> SetResolution(CalbeTia.FrameworkConfigure.RESOLUTION));
            // Dividing the Vector2 halves both axes; SetResolution then truncates each to an int.
            halfResolutionButton.onClick.AddListener(()=> SetResolution(CalbeTia.FrameworkConfigure.RESOLUTION / 2));

            randomBuildingButton.onClick.AddListener(() =>
            {
                bbc.RandomizeBuildingTexture(bbc.leftBuildingParams);
                bbc.RandomizeBuildingTexture(bbc.rightBuildingParams);
            });

            sameBuildingButton.onClick.AddListener(() =>
            {
                // Applies the same index to every building on both sides. The text is parsed once
                // per building, and int.Parse throws a FormatException on empty or non-numeric
                // input.
                for (int i = 0; i < bbc.leftBuildingParams.buildingCount; i++)
                {
                    bbc.SetMPB(bbc.leftBuildingParams, i, int.Parse(buildingIndex.text));
                }
                for (int i = 0; i < bbc.rightBuildingParams.buildingCount; i++)
                {
                    bbc.SetMPB(bbc.rightBuildingParams, i, int.Parse(buildingIndex.text));
                }
            });

            clearAttacklogButton.onClick.AddListener(() => { ClearOutputDebugText(); });

        }

        private void SetResolution(Vector2 resolution)
        {
            // Keeps the current fullscreen mode; only width and height change.
            Screen.SetResolution((int)resolution.x, ((int)resolution.y), Screen.fullScreen);
        }

        private void Update()
        {

            // CalcFPS runs each frame before currentFPS is read, so the label shows the value
            // computed this frame.
            FPSCounter.CalcFPS();
            fpsText.text = string.Format("FPS:{0}",FPSCounter.currentFPS);
        }

        void SetScreenRate(float rate)
        {
            // Scales the current size, e.g. 1280×720 at rate 0.5 gives 640×360; the int casts drop
            // any fraction.
            Screen.SetResolution((int)(Screen.width * rate), (int)(Screen.height * rate), Screen.fullScreen);
        }

        /// <summary>
        /// 戦闘ログを表示する
        /// </summary>
        /// <param name="action"></param>
        /// <param name="receiver"></param>
        public void SetOutputDebugText(BattleAction action, BattleActionReceiver receiver)
        {
            // Builds one line: attacker slot, the combination ids if there are any, defender slot,
            // hit result and damage, ending in a newline.
            string outputText = string.Format("atk slot_id: {0} ", action.attacker_slot);
            
            string attackHotokeIdStr = "combi hotoke_id:";

            if (action.combination.member.Count > 0)
            {

                foreach (var item in action.combination.member)
                {
                    // Ids are appended with no separator, so members 12 and 3 read as "123".
                    attackHotokeIdStr += item.hotoke_id;
                }

                attackHotokeIdStr += " ";
                outputText += attackHotokeIdStr;
            }

            outputText += string.Format("def slot_id: {0} ",receiver.target_slot);

            // 0 is logged as a miss, 1 as a hit, and any other value as critical.
            string hitStatus = receiver.hit == 0 ? "miss"
                             : receiver.hit == 1 ? "hit"
                             : "critical";

            outputText += string.Format("hit: {0} ",hitStatus);
            outputText += string.Format("damage: {0}\n",receiver.value);

            // Appends rather than replaces, so the log keeps growing until ClearOutputDebugText
            // empties it.
            debugLogText.text += outputText;
        }

        public void ClearOutputDebugText()
        {
            debugLogText.text = string.Empty;
        }

        public void SetOutputSkillText(int skill_id, BattleActionReceiver receiver)
        {

            string str = string.Format("skill skill_id: {0} ", skill_id);

            int def = receiver.target_slot;
            string target_slot_str = "target_slot: " + def;
            str += target_slot_str;
     
            // Skill lines give the target slot and damage but carry no hit status.
            str = str + " damage: " + receiver.value;

            debugLogText.text += str + "\n";
        }
    }
}
