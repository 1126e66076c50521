/*
 * Base popup component that builds its own frame and buttons from the shared CommonUIMaterials and
 * reports which button ended it. CreateCommonMaterial can be run from the inspector context menu,
 * including in edit mode. It picks the background and title sprites and their positions by
 * popupSize, and instantiates button prefabs into empty holders. Initialize runs that setup, wires
 * each present button to Confrim, Close or Cancel, and creates the result subject. Each handler
 * emits a Result string through OnResult and, when onResultDestory is set, destroys the popup
 * afterwards.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Boot
{
    [ExecuteInEditMode]
    public class BootPopup : MonoBehaviour
    {
        /// <summary>
        /// Chooses the sprites and offsets in CreateCommonMaterial; the value other leaves the
        /// background and title untouched.
        /// </summary>
        [SerializeField]
        private PopupSize popupSize;
        private enum PopupSize
        {
            other,
            small,
            middle,
            large,
        }

        [Header("=====CommonUIMaterials=====")]
        public Common.CommonUIMaterials materials;

        [Header("決定ボタンHolder")]
        public GameObject confrimButtonHolder;
        [Header("閉じるボタンHolder")]
        public GameObject closeButtonHolder;
        [Header("閉じるボタンHolder")]
        public GameObject closeSquareButtonHolder;
        [Header("キャンセルボタンHolder")]
        public GameObject cancelButtonHolder;

        public GameObject BG;

        public Button confrimButton;
        public Button closeButton;
        public Button closeSquareButton;
        public Button cancelButton;

        Subject<string> onResult;
        public IObservable<string> OnResult { get; private set; }

        [ContextMenu("CreateCommonMaterial")]
        private void CreateCommonMaterial()
        {
            // Background setup needs an assigned BG and a size other than other; an Image is added
            // first so the sprite assignments below have a target.
            if (BG != null && popupSize != PopupSize.other)
            {
                if (BG.GetComponent<Image>() == null)
                {
                    BG.AddComponent<Image>();
                }
                if (popupSize == PopupSize.small)
                {
                    BG.GetComponent<Image>().sprite = materials.popupSmall;
                }
                if (popupSize == PopupSize.middle)
                {
                    BG.GetComponent<Image>().sprite = materials.popupMiddle;
                }
                if (popupSize == PopupSize.large)
                {
                    BG.GetComponent<Image>().sprite = materials.popupLarge;
                }
                // Small and large share the same background offset; only middle sits lower, at y
                // -4.
                if (popupSize == PopupSize.small)
                {
                    BG.gameObject.transform.localPosition = new Vector3(1f, -1f, 0);
                }
                if (popupSize == PopupSize.middle)
                {
                    BG.gameObject.transform.localPosition = new Vector3(1f, -4f, 0);
                }
                if (popupSize == PopupSize.large)
                {
                    BG.gameObject.transform.localPosition = new Vector3(1f, -1f, 0);
                }
                // Resizes the background to the chosen sprite's pixel size.
                BG.GetComponent<Image>().SetNativeSize();
                if (BGTitle != null)
                {
                    // The title is configured only while it has no Image, so running the setup
                    // again does not reparent or move a title that is already prepared.
                    if (BGTitle.GetComponent<Image>() == null)
                    {
                        BGTitle.name = "BGTitle";
                        BGTitle.transform.SetParent(BG.transform);
                        if (BGTitle.GetComponent<Image>() == null)
                        {
                            BGTitle.AddComponent<Image>();
                        }

                        if (popupSize == PopupSize.small)
                        {
                            BGTitle.transform.localPosition = new Vector3(0, 147, 0);
                        }
                        if (popupSize == PopupSize.middle)
                        {
                            BGTitle.transform.localPosition = new Vector3(-1, 205, 0);
                        }
                        if (popupSize == PopupSize.large)
                        {
                            BGTitle.transform.localPosition = new Vector3(1, 258, 0);
                        }

                        BGTitle.GetComponent<Image>().SetNativeSize();
                    }
                }
            }

            // Each button is created only when its holder exists, the holder is empty and no
            // button is assigned, so repeated runs do not stack duplicate buttons.
            if (confrimButtonHolder != null && confrimButtonHolder.transform.childCount == 0 && confrimButton == null)
            {
                confrimButton = Instantiate(materials.confrimButtonPref, confrimButtonHolder.transform);
            }
            if (closeButtonHolder != null && closeButtonHolder.transform.childCount == 0 && closeButton == null)
            {
                closeButton = Instantiate(materials.closeButtonPref, closeButtonHolder.transform);
                // Centers the new close button in its holder; the holder itself is then moved to
                // the popup's corner for the chosen size.
                closeButton.transform.gameObject.transform.localPosition = Vector3.zero;
                
                if (popupSize == PopupSize.small)
                {
                    closeButtonHolder.gameObject.transform.localPosition = new Vector3(291, 145, 0);
                }
                if (popupSize == PopupSize.middle)
                {
                    closeButtonHolder.gameObject.transform.localPosition = new Vector3(390, 205, 0);
                }
                if (popupSize == PopupSize.large)
                {
                    closeButtonHolder.gameObject.transform.localPosition = new Vector3(481, 256, 0);
                }

            }

            if (closeSquareButtonHolder != null && closeSquareButtonHolder.transform.childCount == 0 && closeSquareButton == null)
            {
                closeSquareButton = Instantiate(materials.closeSquareButtonPref, closeSquareButtonHolder.transform);
            }

            if (cancelButtonHolder != null && cancelButtonHolder.transform.childCount == 0 && cancelButton == null)
            {
                cancelButton = Instantiate(materials.cancelButtonPref, cancelButtonHolder.transform);
            }
        }

        /// <summary>
        /// Must run before any button is clicked, because the handlers emit on the subject created
        /// here. A second call adds the listeners again and replaces the subject, so earlier
        /// OnResult subscribers receive nothing further.
        /// </summary>
        public virtual void Initialize()
        {
            CreateCommonMaterial();

            if (confrimButton != null)
            {
                confrimButton.onClick.AddListener(Confrim);
            }
            if (closeButton != null)
            {
                closeButton.onClick.AddListener(Close);
            }
            if (closeSquareButton != null)
            {
                closeSquareButton.onClick.AddListener(Close);
            }
            if (cancelButton != null)
            {
                cancelButton.onClick.AddListener(Cancel);
            }
            onResult = new Subject<string>();
            OnResult = onResult.AsObservable();
        }

        /// <summary>
        /// When true, every result handler destroys this GameObject right after emitting.
        /// </summary>
        public bool onResultDestory;
        public GameObject BGTitle;
        /// <summary>
        /// The keys emitted through OnResult; subscribers compare the received string against these
        /// fields.
        /// </summary>
        public struct Result
        {
            public static readonly string CONFIRM = "confirm";
            public static readonly string CLOSE = "close";
            public static readonly string CANCEL = "cencel";
        }

        private void BeforeFinishAction()
        {
        }

        protected virtual void Cancel()
        {
            // The result is emitted before Destroy, so subscribers run while the popup still
            // exists.
            onResult.OnNext(Result.CANCEL);
            if (onResultDestory)
            {
                BeforeFinishAction();
                Destroy(gameObject);
            }
        }

        protected virtual void Confrim()
        {
            onResult.OnNext(Result.CONFIRM);
            if (onResultDestory)
            {
                BeforeFinishAction();
                Destroy(gameObject);
            }
        }

        protected virtual void Close()
        {
            onResult.OnNext(Result.CLOSE);
            if (onResultDestory)
            {
                BeforeFinishAction();
                Destroy(gameObject);
            }
        }
        /// <summary>
        /// Lets subclasses report a custom result string with the same emit-then-optionally-destroy
        /// behavior as the buttons.
        /// </summary>
        protected virtual void OnNext(string result)
        {
            onResult.OnNext(result);
            if (onResultDestory)
            {
                BeforeFinishAction();
                Destroy(gameObject);
            }
        }
    }
}
