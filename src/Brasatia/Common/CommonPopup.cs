/*
 * Base behaviour for popups: builds the standard background, title and button set from
 * CommonUIMaterials, then reports which button ended the popup as a string on OnResult. Initialize
 * must be called before any button can fire, since it builds the missing buttons, wires their
 * sounds and click handlers, and creates the subject behind OnResult. Each handler publishes its
 * Result value first and, when onResultDestory is set, destroys the popup's GameObject afterwards,
 * so subscribers see the result before the object goes away.
 */
using CalbeTia;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Common
{
    /// <summary>
    /// ExecuteInEditMode makes the component's Unity callbacks also run while editing;
    /// CreateCommonMaterial can also be run from the component's context menu in the editor.
    /// </summary>
    [ExecuteInEditMode]
    public class CommonPopup : MonoBehaviour
    {
        /// <summary>
        /// Picks the background sprite and the fixed offsets used below; other leaves the
        /// background, its title and the close button holder's position untouched.
        /// </summary>
        [SerializeField]
        private PopupSize popupSize;

        [Header("=====CommonUIMaterials=====")]
        public CommonUIMaterials materials;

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

        /// <summary>
        /// Null until Initialize creates it, so every handler requires Initialize to have run;
        /// OnResult exposes it as an observable only.
        /// </summary>
        private Subject<string> onResult;
        public System.IObservable<string> OnResult { get; private set; }

        /// <summary>
        /// When true, any published result also destroys the popup.
        /// </summary>
        public bool onResultDestory;

        public GameObject BGTitle;

        /// <summary>
        /// Repeated runs do not duplicate buttons: each is created only when its holder exists, has
        /// no children and its field is empty, so running it from the editor and again from
        /// Initialize adds nothing twice. The background steps reapply sprite, offset and native
        /// size on every run.
        /// </summary>
        [ContextMenu("CreateCommonMaterial")]
        void CreateCommonMaterial()
        {
            // BG
            if (BG != null && popupSize != PopupSize.other)
            {
                // Adds an Image if missing so the sprite assignments below never meet a missing
                // component.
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

                if (popupSize == PopupSize.small)
                {
                    // Offsets are fixed per size: small and large use (1, -1), middle uses (1,
                    // -4).
                    BG.gameObject.transform.localPosition = new Vector3(1, -1);
                }
                if (popupSize == PopupSize.middle)
                {
                    BG.gameObject.transform.localPosition = new Vector3(1, -4);
                }
                if (popupSize == PopupSize.large)
                {
                    BG.gameObject.transform.localPosition = new Vector3(1, -1);
                }
                BG.GetComponent<Image>().SetNativeSize();

                // The title is set up only once: after the first run it has an Image, so later
                // runs skip the reparenting and positioning.
                if (BGTitle != null && BGTitle.GetComponent<Image>() == null)
                {
                    BGTitle.name = "BGTitle";
                    BGTitle.transform.SetParent(BG.transform);
                    if (BGTitle.GetComponent<Image>() == null)
                    {
                        BGTitle.AddComponent<Image>();
                    }
                    if (popupSize == PopupSize.small)
                    {
                        BGTitle.transform.localPosition = new Vector3(0, 147);
                    }
                    if (popupSize == PopupSize.middle)
                    {
                        BGTitle.transform.localPosition = new Vector3(-1, 205);
                    }
                    if (popupSize == PopupSize.large)
                    {
                        BGTitle.transform.localPosition = new Vector3(1, 258);
                    }

                    BGTitle.GetComponent<Image>().SetNativeSize();
                }
            }

            // 決定ボタン生成
            if (confrimButtonHolder != null && confrimButtonHolder.transform.childCount == 0 && confrimButton == null)
            {
                confrimButton = Instantiate(materials.confrimButtonPref, confrimButtonHolder.transform);
            }

            // 閉じるボタン生成
            if (closeButtonHolder != null && closeButtonHolder.transform.childCount == 0 && closeButton == null)
            {
                closeButton = Instantiate(materials.closeButtonPref, closeButtonHolder.transform);
                // The button sits at the holder's origin; the holder itself is moved per size, for
                // example small puts it at (291, 145).
                closeButton.transform.gameObject.transform.localPosition = Vector3.zero;
                if (popupSize == PopupSize.small)
                {
                    closeButtonHolder.gameObject.transform.localPosition = new Vector3(291, 145);
                }
                if (popupSize == PopupSize.middle)
                {
                    closeButtonHolder.gameObject.transform.localPosition = new Vector3(390, 205);
                }
                if (popupSize == PopupSize.large)
                {
                    closeButtonHolder.gameObject.transform.localPosition = new Vector3(481, 256);
                }
            }

            // 閉じるスクウェアボタン生成
            if (closeSquareButtonHolder != null && closeSquareButtonHolder.transform.childCount == 0 && closeSquareButton == null)
            {
                closeSquareButton = Instantiate(materials.closeSquareButtonPref, closeSquareButtonHolder.transform);
            }

            // キャンセルボタン生成
            if (cancelButtonHolder != null && cancelButtonHolder.transform.childCount == 0 && cancelButton == null)
            {
                cancelButton = Instantiate(materials.cancelButtonPref, cancelButtonHolder.transform);
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public virtual void Initialize()
        {
            CreateCommonMaterial();

            if (confrimButton != null)
            {
                confrimButton.SetPlaySE(SeId.ID_00001_CONFIRM);
                confrimButton.onClick.AddListener(Confrim);
            }
            if (closeButton != null)
            {
                closeButton.SetPlaySE(SeId.ID_00002_CANCEL);
                closeButton.onClick.AddListener(Close);
            }
            if (closeSquareButton != null)
            {
                closeSquareButton.SetPlaySE(SeId.ID_00002_CANCEL);
                closeSquareButton.onClick.AddListener(Close);
            }

            if (cancelButton != null)
            {
                cancelButton.SetPlaySE(SeId.ID_00002_CANCEL);
                cancelButton.onClick.AddListener(Cancel);
            }

            onResult = new Subject<string>();
            // OnResult is assigned here, so subscribers must read it after Initialize; read
            // earlier it is null.
            OnResult = onResult.AsObservable();

        }


        /// <summary>
        /// 結果格納定義
        /// </summary>
        public struct Result
        {
            /// <summary>
            /// These strings are what OnResult emits for the confirm, close and cancel buttons;
            /// subclasses may push other strings through OnNext.
            /// </summary>
            public static readonly string CONFIRM = "confirm";
            public static readonly string CLOSE = "close";
            public static readonly string CANCEL = "cencel";
        }

        private void BeforeFinishAction()
        {
        }

        /// <summary>
        /// キャンセル
        /// </summary>
        protected virtual void Cancel()
        {
            onResult.OnNext(Result.CANCEL);
            if (onResultDestory)
            {
                BeforeFinishAction();
                Destroy(this.gameObject);
            }
        }

        /// <summary>
        /// 決定
        /// </summary>
        protected virtual void Confrim()
        {
            onResult.OnNext(Result.CONFIRM);
            if (onResultDestory)
            {
                BeforeFinishAction();
                Destroy(this.gameObject);
            }
        }

        /// <summary>
        /// 閉じる
        /// </summary>
        protected virtual void Close()
        {
            onResult.OnNext(Result.CLOSE);
            if (onResultDestory)
            {
                BeforeFinishAction();
                Destroy(this.gameObject);
            }
        }


        /// <summary>
        /// Lets subclasses publish a custom result string under the same publish-then-destroy rule
        /// as the built-in buttons.
        /// </summary>
        protected virtual void OnNext(string result)
        {
            onResult.OnNext(result);
            if (onResultDestory)
            {
                BeforeFinishAction();
                Destroy(this.gameObject);
            }
        }


        /// <summary>
        /// Declared order makes other the value 0, the default for a serialized field that was
        /// never set.
        /// </summary>
        private enum PopupSize
        {
            other,            // 装飾なし
            small,           //小
            middle,         //中
            large          //大
        }
    }
}
