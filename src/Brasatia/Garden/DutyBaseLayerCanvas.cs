/*
 * Base-layer canvas holding the background, base doors and both characters. Its enabled property
 * hides the component's own, so setting it shows or hides the serialized Canvas.
 */
using Brasatia.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Garden
{
    public class DutyBaseLayerCanvas : MonoBehaviour
    {
        public CommonIconImage backGround;
        public Image slideDoorLeftBase;
        public Image slideDoorRightBase;
        public CommonIconImage leftHotoke;
        public CommonIconImage rightHotoke;

        [SerializeField] Canvas canvas;

        public bool enabled
        {
            get => canvas.enabled;
            set => canvas.enabled = value;
        }
    }
}
