/*
 * Base class for tutorial scenes that guide the player through existing screens. It requires the
 * TUTORIAL bundle and hides the hand cursor at start. CreateAdv spawns a scenario player from
 * advPrefab, initializes it hidden inside a scene transition and then shows it. On completion it
 * destroys that player and calls back, optionally inside another transition. The SetButton
 * overloads move a target, or a clone of it, under UISpace and can point the hand cursor at it
 * through SetHandCursor, whose placement depends on handCursolPosition.
 */
using CalbeTia.MVC;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using System;
using CalbeTia;
using System.Collections;
using Brasatia.Adv;
using Live2D.Cubism.Rendering;
using System.Collections.Generic;
using CalbeTia.Object;
using CalbeTia.Manager;
using System.Linq;

namespace Brasatia.Tutorial
{
    public abstract class TutorialControllerBase : ControllerBase
    {
        protected enum HandCursolPosition
        {
            top,
            left,
            right,
            under
        }

        /// <summary>
        /// Chosen by subclasses before SetHandCursor; under has no branch there, so the cursor is
        /// left centred on the target with its previous rotation and scale.
        /// </summary>
        protected HandCursolPosition handCursolPosition = HandCursolPosition.top;

        //Inspecter
        public GameObject advPrefab;
        public GameObject bg;
        public GameObject UISpace;
        public GameObject handCursor;

        protected override string[] GetRequiredAssetBundles()
        {
            return new string[] { AssetbundleID.TUTORIAL };
        }

        protected override IEnumerator Initialize()
        {
            handCursor.SetActive(false);
            yield return null;
        }

        protected override void Release() { }

        /// <summary>
        /// Calls the callback once after the given scaled seconds; callers start it as a coroutine.
        /// </summary>
        public IEnumerator Wait(float seconds, UnityEngine.Events.UnityAction callback)
        {
            yield return new WaitForSeconds(seconds);
            callback();
        }

        //advシーン取得
        protected IEnumerator CreateAdv(int scenario_id, Action callback = null, bool transition = false)
        {
            GameObject tmp = Instantiate<GameObject>(advPrefab);
            // The scenario id is stored in shared GameData before the controller is initialized.
            GameData.Instance.play_scenario_id = scenario_id;

            AdvController advController = tmp.GetComponent<AdvController>();

            advController.view.ShowUIFrame(false);
            advController.view.layerCanvas2.AddComponent<SortingGroup>().sortingOrder = 92;
            advController.view.menuUI.gameObject.SetActive(false);
            advController.live2dSortingMode = CubismSortingMode.BackToFrontOrder;
            advController.ignoreStopSoundType = new List<CalbeTia.Sound.SoundType>() { CalbeTia.Sound.SoundType.BGM, CalbeTia.Sound.SoundType.VOICE };
            advController.view.uiGroup.gameObject.SetActive(false);

            ///advが終了したらコールバックを呼ぶ
            advController.onAdvComplete += (sender, e) =>
            {
                // With transition set, destruction and callback run inside
                // SceneSystemManager.Transition; otherwise they happen at once. In both cases the
                // instance is destroyed before the callback runs.
                if (transition)
                {
                    StartCoroutine(SceneSystemManager.Transition(() =>
                    {
                        Destroy(tmp);
                        if(callback != null)
                        {
                            callback();
                        }                    
                    }));
                }
                else
                {
                    Destroy(tmp);
                    if(callback != null)
                    {
                        callback();
                    }
                }
            };

            // Alpha 0 keeps the scenario invisible while it initializes under the transition;
            // alpha is set back to 1 afterwards.
            tmp.gameObject.AddComponent<CanvasGroup>().alpha = 0f;
            var coroEnum = SceneSystemManager.Transition(advController.Initialize());
            yield return StartCoroutine(coroEnum);

            tmp.gameObject.GetComponent<CanvasGroup>().alpha = 1f;

            // After initialization the scenario is placed in the header's front UI, its second
            // canvas stops overriding sorting and its own background is hidden.
            HeaderManager.SetFrontUI(tmp);
            advController.view.layerCanvas2.GetComponent<Canvas>().overrideSorting = false;
            advController.view.BG.SetActive(false);
            HeaderManager.controller.headerVisible = true;
        }

        /// <summary>
        /// Without dummy, the real button moves under UISpace, keeping its world position, and each
        /// click puts it back under its former parent. With dummy, a clone is placed under UISpace
        /// at the same anchors and position and destroys itself on its first click, leaving the
        /// original in place. In both cases the result becomes UISpace's first child and the cursor
        /// points at the original's rect.
        /// </summary>
        protected Button SetButton(Button origButton, bool setHandCursor, bool dummy = false)
        {
            Button resultButton;
            if (!dummy)
            {
                Transform origParent = origButton.gameObject.transform.parent;
                origButton.gameObject.transform.SetParent(UISpace.transform, true);

                //操作不能処理の解放
                origButton.OnClickAsObservable().Subscribe(_ =>
                {
                    origButton.gameObject.transform.SetParent(origParent, true);
                });
                resultButton = origButton;
            }
            else
            {
                resultButton = Instantiate<Button>(origButton,UISpace.transform, true);
                resultButton.GetComponent<RectTransform>().anchoredPosition = origButton.GetComponent<RectTransform>().anchoredPosition;
                resultButton.GetComponent<RectTransform>().anchorMax = origButton.GetComponent<RectTransform>().anchorMax;
                resultButton.GetComponent<RectTransform>().anchorMin = origButton.GetComponent<RectTransform>().anchorMin;
                resultButton.GetComponent<RectTransform>().position = origButton.GetComponent<RectTransform>().position;
                resultButton.gameObject.transform.SetAsFirstSibling();
                // Take(1) ends the subscription after the first click, since the clone is gone
                // after it.
                resultButton.OnClickAsObservable().Take(1).Subscribe(_ =>
                {
                    Destroy(resultButton.gameObject);
                });
            }

            resultButton.gameObject.transform.SetAsFirstSibling();
            if (setHandCursor)
            {
                SetHandCursor(origButton.gameObject.GetComponent<RectTransform>());
            }
            return resultButton;
        }

        /// <summary>
        /// Same scheme for a plain object: a Button component is added to it or to its clone, and a
        /// dummy clone is destroyed on click.
        /// </summary>
        protected Button SetButton(GameObject obj, bool setHandCursor, bool dummy = false)
        {
            Button button;
            if (!dummy)
            {
                button = obj.AddComponent<Button>();
                Transform origParent = obj.transform.parent;
                obj.gameObject.transform.SetParent(UISpace.transform, true);
                obj.gameObject.transform.SetAsFirstSibling();
                //操作不能処理の解放
                button.OnClickAsObservable().Subscribe(_ =>
                {
                    button.gameObject.transform.SetParent(origParent, true);
                });
            }
            else
            {
                var g = Instantiate<GameObject>(obj, UISpace.transform, true);
                g.gameObject.transform.SetAsFirstSibling();
                // Layer 5 is Unity's built-in UI layer.
                g.layer = 5;
                button = g.AddComponent<Button>();
                button.OnClickAsObservable().Subscribe(_ =>
                {
                    Destroy(button.gameObject);
                });
            }


            // Each visited Image keeps raycastTarget only if it is on the button's own object; All
            // stops visiting at the first Image that is not.
            button.gameObject.GetComponentsInChildren<Image>().All(each =>
            {
                var isEqual = each.gameObject == button.gameObject;
                each.raycastTarget = isEqual;
                return isEqual;

            });

            // Adds a fully transparent Image when none exists, so the button has a graphic to
            // receive clicks without changing what is drawn.
            if (button.gameObject.GetComponent<Image>() == null)
            {
                var image = button.gameObject.AddComponent<Image>();
                image.color = new Color(image.color.r, image.color.g, image.color.b, 0f);
            }

            if (setHandCursor)
            {
                // Points at obj's rect even in dummy mode, where the clone was created at the same
                // world position.
                SetHandCursor(obj.GetComponent<RectTransform>());
            }

            return button;
        }

        /// <summary>
        /// Moves the cursor onto the rect's world position, then shifts it in local space by half
        /// the rect. For top it moves up by half the height, e.g. a 100-unit-high target moves it
        /// up 50; for left or right it moves by half the width. Right also mirrors the cursor
        /// through a y scale of -1 after the 90 degree turn.
        /// </summary>
        protected void SetHandCursor(RectTransform rect)
        {
            var cursolHand = handCursor.gameObject.GetComponent<RectTransform>();
            cursolHand.position = new Vector2(rect.position.x, rect.position.y);
            if (handCursolPosition == HandCursolPosition.top)
            {
                handCursor.GetComponent<RectTransform>().localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                handCursor.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                cursolHand.localPosition = new Vector3(cursolHand.localPosition.x, cursolHand.localPosition.y + rect.rect.height / 2);
            }
            else if (handCursolPosition == HandCursolPosition.left)
            {
                handCursor.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                handCursor.GetComponent<RectTransform>().localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
                cursolHand.localPosition = new Vector3(cursolHand.localPosition.x - rect.rect.width / 2, cursolHand.localPosition.y);
            }
            else if (handCursolPosition == HandCursolPosition.right)
            {
                handCursor.GetComponent<RectTransform>().localScale = new Vector3(1, -1, 1);
                handCursor.GetComponent<RectTransform>().localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
                cursolHand.localPosition = new Vector3(cursolHand.localPosition.x + rect.rect.width / 2, cursolHand.localPosition.y);
            }

            handCursor.gameObject.SetActive(true);
        }

        /// <summary>
        /// Moves the object under UISpace as its first child, keeping its world position; unlike
        /// SetButton, nothing moves it back.
        /// </summary>
        protected GameObject SetGameObject(GameObject obj)
        {
            Transform origParent = obj.transform.parent;
            obj.gameObject.transform.SetParent(UISpace.transform, true);
            obj.gameObject.transform.SetAsFirstSibling();
            return obj;
        }

        /// <summary>
        /// Restores rotation and scale only; position and visibility are left as they are.
        /// </summary>
        public void ResetHandCursol()
        {
            handCursor.GetComponent<RectTransform>().localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            handCursor.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        }
    }
}
