/*
 * Holds the Inspector-assigned references for the mandala board screen: popup prefabs, circle
 * prefab and instances, the scaling manager, size and return buttons, and the material-board
 * texts, images and selection markers. It contains no logic of its own. Code elsewhere reads and
 * writes these fields, including the current circle and popup instance, so every reference must be
 * wired in the scene.
 */
using UnityEngine.UI;
using Brasatia.Common;
using UnityEngine;
using Brasatia.Adv;
using CalbeTia;
using Brasatia.Common.Master;
using UnityEngine.Playables;

namespace Brasatia.Upgrade
{
    public class MandalaBoardView : MonoBehaviour
    {
        public ExEquipGetPopup exEquipGetPopupPref;
        public GameObject exEquipGot;
        public GameObject BG;

        public Button reduceSizeButton;
        public Button increaseSizeButton;
        public MandalaBoardCircle mandalaCirclePref;
        /// <summary>
        /// Instantiated circles, kept separately from mandalaCirclePref, which is only the prefab
        /// they are created from.
        /// </summary>
        public MandalaBoardCircle[] mandalaCircleBuffer;
        public MandalaScalingManager mandalaScalingManager;
        public GameObject[] madalaCircleHolders;
        public GameObject mandalaCircleHoldersParent;
        public Button returnButton;
        /// <summary>
        /// Prefab only; the live instance is held in mandalaOpenConfrimPopup below and parented
        /// under mandalaOpenConfrimPopupHolder.
        /// </summary>
        public MandalaOpenConfrimPopup mandalaOpenConfrimPopupPref;
        public GameObject mandalaOpenConfrimPopupHolder;
        public MandalaOpenConfrimPopup mandalaOpenConfrimPopup;
        public AwakingStillImage awakingStillImage;

        public PanelSlider[] slideUI;


        [Header("----MaterialBoard----")]
        public MaterialNode materialNodePref;
        public Text hotokeName;
        public Image hotokeIcon;
        public Text hp;
        public Text attack;
        public Text defence;
        public Text critical;
        public Text storyBase;
        public Text storyOpen;
        public VerticalLayoutGroup materialList;
        public Button OpenSquareButton;
        public Button OpenCircleButton;
        public Button awakeButton;
        public Image needMaterialImage;
        public GameObject selectStatusHp;
        public GameObject selectStatusAttack;
        public GameObject selectStatusDefence;
        public GameObject selectStatusCritical;
        public GameObject selectStatusStory;

        /// <summary>
        /// The circle the board currently treats as selected; it is public so other code can read
        /// and replace it.
        /// </summary>
        public MandalaBoardCircle currentSelectCircle;

        public AdvController advPrefab;
    }
}
