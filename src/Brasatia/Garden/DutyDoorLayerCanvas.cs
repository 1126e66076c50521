/*
 * Door-layer canvas holding the sliding doors, fade panel, back image and the start and finish
 * texts. Its enabled flag switches the serialized Canvas, not this component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Garden
{
    public class DutyDoorLayerCanvas : MonoBehaviour
    {
        public Image slideDoorLeft;
        public Image slideDoorRight;
        public Image fadePanel;

        public Image dutyBackImage;
        public Image startTextImage;
        public Image finishTextImage;

        [SerializeField] Canvas canvas;

        public bool enabled
        {
            get => canvas.enabled;
            set => canvas.enabled = value;
        }
    }
}
