/*
 * Moves the renderer's object every frame by moveSpeed scaled with unscaled time, so it keeps
 * moving while Time.timeScale is 0. Once the object is off screen and still heading away from x =
 * 0, its x is mirrored so it comes back in from the other side.
 */
using UnityEngine;

namespace Brasatia.Battle
{
    [RequireComponent(typeof(Renderer))]
    public class BattlePropMover : MonoBehaviour
    {
        public Vector3 moveSpeed;

        private Renderer r;
        
        void Start()
        {
            r = GetComponent<Renderer>();
        }

        void Update()
        {
            r.transform.localPosition += moveSpeed * Time.unscaledDeltaTime;
            if (r.isVisible == false)
            {
                // The product is positive only when the speed and the position share a sign. For
                // example, moving right (+2) at x = 8 gives 16 and mirrors the object to -8, but
                // moving right at x = -8 gives -16 and leaves it where it is.
                if (moveSpeed.x * r.transform.localPosition.x > 0f)
                {
                    r.transform.localPosition = 
                        new Vector3(-r.transform.localPosition.x, 
                            r.transform.localPosition.y, 
                            r.transform.localPosition.z);
                }
            }
        }
    }
}
