/*
 * Passes a pointer click on this slot to OnClickCallback, handing over the slot itself so the
 * handler can read slotId and dutyType.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Brasatia.Garden
{
    public class HotokeSlot : MonoBehaviour, IPointerClickHandler
    {
        public int slotId;
        public int dutyType;
        public Action<HotokeSlot> OnClickCallback = _ => { };

        public void OnPointerClick(PointerEventData eventData)
        {
            Debug.Log("OnPointerClick:" + eventData.pointerPress.name);
            OnClickCallback(this);
        }
    }
}
