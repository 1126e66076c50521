using UnityEngine;
using UnityEngine.EventSystems;

namespace Brasatia.Scenery
{
    /// <summary>
    /// Forwards pointer down and up to the set actions, ignoring presses where the pointer is
    /// moving, so drags and scrolls do not count as presses. Releases are always forwarded.
    /// </summary>
    public class ButtonEventPointer : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
    {
        private System.Action pointerUpAction;

        public System.Action PointerUpAction{
            get { return pointerUpAction; }
            set { pointerUpAction = value; }
        }

        private System.Action pointerDownAction;

        public System.Action PointerDownAction{
            get { return pointerDownAction; }
            set { pointerDownAction = value; }
        }


        public void OnPointerUp(PointerEventData eventData)
        {
            if (pointerUpAction != null)
            {
                pointerUpAction();
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (pointerDownAction != null && !eventData.IsPointerMoving())
            {
                pointerDownAction();
            }
        }
    }
}
