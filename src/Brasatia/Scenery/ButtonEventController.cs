/*
 * Turns pointer down and up from the paired pointer into a tap or a long tap. Pressing starts a
 * two-second timer: releasing before it ends fires OnTap, and holding past it fires OnLongTap
 * once.
 */
using System.Collections;
using UnityEngine;

namespace Brasatia.Scenery
{
    public class ButtonEventController : MonoBehaviour
    {
        [SerializeField]
        private ButtonEventPointer pointer;

        private Coroutine PressCoroutine;

        private bool isPressDown = false;

        private readonly float pressTime = 2.0f;

        private System.Action onTap;
        public System.Action OnTap
        {
            set { onTap = value; }
            get { return onTap; }
        }

        private System.Action onLongTap;
        public System.Action OnLongTap
        {
            set { onLongTap = value; }
            get { return onLongTap; }
        }

        private void Awake()
        {
            // Hooked up in Awake so the pointer forwards events from the first press on.
            pointer.PointerDownAction = this.PointerDown;
            pointer.PointerUpAction = this.PointerUp;
        }

        public void PointerDown()
        {
            // A new press restarts the timer, so an older wait cannot fire a long tap.
            if (this.PressCoroutine != null)
            {
                this.StopCoroutine(PressCoroutine);
            }
            this.PressCoroutine = this.StartCoroutine(this.TimeForPointerDown());
        }

        IEnumerator TimeForPointerDown()
        {
            this.isPressDown = true;
            yield return new WaitForSeconds(this.pressTime);
            if (this.isPressDown && this.onLongTap != null)
            {
                onLongTap();
            }
            // Cleared after the long tap, so the release that follows does not also fire a tap.
            this.isPressDown = false;
        }

        public void PointerUp()
        {
            if (this.isPressDown)
            {
                this.isPressDown = false;
                if (this.onTap != null)
                {
                    onTap();
                }
            }
        }
    }
}
