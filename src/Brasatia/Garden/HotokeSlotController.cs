/*
 * Keeps one selected slot among hotokeSlots and moves a cursor image onto it. Clicking a slot
 * selects it, and clicking the selected slot again clears the selection. Each change runs
 * UpdateCursor, which plays a select or cancel sound.
 */
using CalbeTia;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Garden
{
    public class HotokeSlotController : MonoBehaviour
    {
        public Image slotSelectedImage;
        public HotokeSlot[] hotokeSlots;
        public ReactiveProperty<HotokeSlot> selectedSlot = new ReactiveProperty<HotokeSlot>();

        public void Initialize()
        {
            foreach (var slot in hotokeSlots)
            {
                slot.OnClickCallback = (a) => OnClickSlot(a);
            }

            // A UniRx ReactiveProperty sends its current value on subscribe, so UpdateCursor runs
            // at once with null. The initial true isNotPlaySE keeps that first run from playing
            // the cancel sound.
            selectedSlot.Subscribe(_ => UpdateCursor());
        }

        private void OnClickSlot(HotokeSlot slot)
        {
            this.selectedSlot.Value = this.selectedSlot.Value == slot ? null : slot;
        }

        private bool isNotPlaySE = true;

        public void UpdateCursor()
        {
            var tmpRect = slotSelectedImage.GetComponent<RectTransform>();
            if (this.selectedSlot.Value != null)
            {
                var targetRect = this.selectedSlot.Value.GetComponent<RectTransform>();
                tmpRect.transform.position = targetRect.transform.position;
                SoundConfigure.Play(SeId.ID_00003_SELECT, null);
            }
            else
            {
                if (!isNotPlaySE)
                {
                    SoundConfigure.Play(SeId.ID_00002_CANCEL, null);
                    Debug.Log("Play");
                }
             }
            // The suppression lasts for one update only, so NotPlaySE must be called again before
            // each later clear that should stay silent.
            isNotPlaySE = false;
            tmpRect.gameObject.SetActive(this.selectedSlot.Value != null);
        }

        public void NotPlaySE()
        {
            isNotPlaySE = true;
        }
    }

}
