/*
 * Returns the first touch's screen position while any finger is down, and otherwise the mouse
 * position.
 */
using UnityEngine;

namespace Brasatia
{
    public class InputUtil
    {
        public static Vector3 GetPointerPosition()
        {
            if(Input.touchCount>0)
			{
                return Input.GetTouch(0).position;
            }

			return Input.mousePosition;
        }
    }
}
