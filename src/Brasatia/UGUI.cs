/*
 * Raycasts the current EventSystem at the mouse position and reports whether any hit object has a
 * RectTransform, meaning a UI element is under the pointer.
 */
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;
using System.Linq;

namespace Brasatia
{
    public static class UGUI
    {
        public static List<RaycastResult> RaycastAll()
        {
            var pointer = new PointerEventData(EventSystem.current);
            // Only the mouse position is read here; touches are not used.
            pointer.position = Input.mousePosition;
            var results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pointer, results);
            return results;
        }

        public static bool IsUGuiBlockingInput()
        {
            return RaycastAll().Any(a => a.gameObject.GetComponent<RectTransform>() != null);
        }
    }
}
