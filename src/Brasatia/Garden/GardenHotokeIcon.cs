/*
 * Shows one hotoke card in the garden screens and turns pointer input on it into either a click or
 * a hold. Pointer down starts a timer that Update advances, and reaching holdTimeThreshold fires
 * OnHold once and marks the press so the click that follows is swallowed. SetData creates the
 * child HotokeIcon on first use, then sets the sliders and the position or duty badges according
 * to the view type.
 */
using System;
using CalbeTia;
using UnityEngine;
using UnityEngine.UI;
using Brasatia.Common;
using Object = System.Object;
using UniRx;
using UniRx.Triggers;
using DG.Tweening;

namespace Brasatia.Garden
{
    public class GardenHotokeIcon : MonoBehaviour
    {
        public GardenModel.HotokeViewData currentHotokeData;
        public ViewType currentViewType;
        public bool isHolding = false;
        public float holdTime;
        /// <summary>
        /// Set when OnHold fires during the current press and cleared on the next pointer down, so
        /// a long press does not also raise OnClick.
        /// </summary>
        private bool holdFired;
        public Image inputImage;
        public HotokeIcon hotokeIconPrefab;
        private HotokeIcon hotokeIcon;
        public Transform hotokeIconHolder;
        public Image selectedImage;
        public Slider expSlider;
        public Slider pollutionGaugeSlider;
        public GameObject[] positionIcons;
        public GameObject[] dutyIcons;

        public bool isNotAssigned;
        public GameObject anchorObjcet;
        public GameObject parentObjcet;

        /// <summary>
        /// The delegates start as no-ops so they can be invoked before any listener is attached.
        /// </summary>
        public Action OnClick = () => { };
        public Action OnHold = () => { };
        public Action<HotokeSlot> OnAssignSlot = _ => { };
        public Canvas rootCanvas;
        public float holdTimeThreshold = 0.3f;
        public enum ViewType
        {
            PARTY_EDIT = 0,
            DUTY_EDIT = 1,
            DUTY_RESULT = 2
        }

        public enum PositionType
        {
            LEADER = 0,
            RIGHT = 1,
            LEFT = 2,
            OTHER_1 = 3,
            OTHER_2 = 4,
            OTHER_3 = 5
        }

        private void Start()
        {
            inputImage.OnPointerDownAsObservable().Subscribe(_ =>
            {
                isHolding = true;
                holdFired = false;
            });

            inputImage.OnPointerUpAsObservable().Subscribe(_ =>
            {
                isHolding = false;
            });

            inputImage.OnPointerClickAsObservable().Subscribe(_ =>
            {
                if (!holdFired) OnClick();
            });
        }

        private void Update()
        {
            HoldAction();
        }

        private void HoldAction()
        {
            if (isHolding)
            {
                holdTime += Time.deltaTime;
                // With the default 0.3 second threshold and 60 fps frames of about 0.0167 seconds,
                // the hold fires after roughly 18 frames. Clearing isHolding makes the next frame
                // reset holdTime to 0.
                if (holdTime >= holdTimeThreshold)
                {
                    OnHold();
                    holdFired = true;
                    isHolding = false;
                }
            }
            else
            {
                holdTime = 0;
            }
        }

        public void SetData(GardenModel.HotokeViewData setHotokeData, bool isNotAssigned, ViewType viewType, bool isLeader = false)
        {
            // The icon is created once under hotokeIconHolder. Later calls reuse it and reload its
            // data only when isNotAssigned is false, so otherwise it keeps its earlier data.
            if (hotokeIcon == null)
            {
                hotokeIcon = Instantiate(this.hotokeIconPrefab, this.hotokeIconHolder);
                hotokeIcon.Load(setHotokeData.hotokeData, true, isNotAssigned);
            }
            else
            {
                if (!isNotAssigned)
                {
                    hotokeIcon.Load(setHotokeData.hotokeData, true, isNotAssigned);
                }
            }

            // Both sliders are hidden first. Only PARTY_EDIT turns expSlider back on, with fixed
            // values rather than values from setHotokeData, and nothing here shows the pollution
            // gauge.
            expSlider.gameObject.SetActive(false);

            pollutionGaugeSlider.gameObject.SetActive(false);
            currentViewType = viewType;

            currentHotokeData = setHotokeData;

            this.isNotAssigned = isNotAssigned;

            switch (viewType)
            {
                case ViewType.PARTY_EDIT:
                    expSlider.gameObject.SetActive(true);
                    expSlider.maxValue = 1.0f;
                    expSlider.value = 0.5f;

                    // Badges are rewritten only when isNotAssigned is true; otherwise the badges
                    // from the previous call stay as they were.
                    if (isNotAssigned)
                    {
                        foreach (var obj in positionIcons)
                        {
                            obj.SetActive(false);
                        }
                        // A negative slot_id shows no badge. A leader uses badge 0, and any other
                        // slot_id of 1 or more uses the badge at that index: slot_id 2 shows
                        // positionIcons[2], while slot_id 0 without isLeader shows none.
                        if (setHotokeData.slot_id >= 0)
                        {
                            if (isLeader)
                            {
                                Debug.Log("isLeader");
                                positionIcons[0].SetActive(true);
                            }
                            else
                            {
                                if(setHotokeData.slot_id >= 1) positionIcons[setHotokeData.slot_id].SetActive(true);
                            }
                        }
                    }
                    break;
                case ViewType.DUTY_EDIT:
                    if (isNotAssigned)
                    {
                        foreach (var obj in dutyIcons)
                        {
                            obj.SetActive(false);
                        }

                        // duty_type is 1-based, so duty_type 1 shows dutyIcons[0]. With no
                        // duty_type but a nonzero duty_slot, the fourth badge is shown, so
                        // dutyIcons needs at least four entries.
                        if (setHotokeData.duty_type >= 1)
                        {
                            dutyIcons[setHotokeData.duty_type - 1].SetActive(true);
                        }
                        else
                        {
                            if (setHotokeData.duty_slot != 0)
                            {
                                dutyIcons[3].SetActive(true);
                            }
                        }
                    }
                    break;
                case ViewType.DUTY_RESULT:
                    // Hiding the input image stops the click and hold handling wired in Start for
                    // result views.
                    inputImage.gameObject.SetActive(false);
                    break;
            }
        }

        public void SetSelectedImage(bool setType)
        {
            selectedImage.gameObject.SetActive(setType);
        }
    }
}
