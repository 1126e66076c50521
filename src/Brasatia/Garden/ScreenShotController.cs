/*
 * Runs a screenshot flow across before-capture, after-capture and popup UI groups. Tapping the
 * finder hides it and the back button, reads the rendered frame into a texture, and switches to
 * the after-capture group with a preview. From there the user can cancel, retry, save to the
 * gallery, or open tweet or LINE confirm popups that show a small preview and editable text.
 * currentScreenShotTex holds the single live capture shared by these steps, and currentViewType
 * records the open popup so saving knows whether to return to the finder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using UniRx;
using UniRx.Triggers;

namespace Brasatia.Garden
{
    public class ScreenShotController : MonoBehaviour
    {
        /// <summary>
        /// Both callbacks are invoked without a null check from the back and cancel-after handlers,
        /// so they must be assigned before those buttons are clicked.
        /// </summary>
        public Action OnClickBackBeforeButton = null;
        public Action OnClickCancelAfterButton = null;

        /// <summary>
        /// ポップアップ画面の種類
        /// </summary>
        public PopupViewType currentViewType = PopupViewType.NO_POPUP;

        [SerializeField]
        public GameObject beforeCaptureUIObj;
        public GameObject afterCaptureUIObj;
        public GameObject popupUIObj;
        [SerializeField]
        public Button circleCloseButton;
        /// <summary>
        /// ShowPopUp indexes this array with the PopupViewType value, so its entries must follow
        /// the enum order, from GET_PINCODE at 0 through LINE_CONFIRM at 5.
        /// </summary>
        [SerializeField]
        public GameObject[] popupViewList;

        [SerializeField]
        public Image finderImage;
        [SerializeField]
        public Button buttonBackBefore; 

        [SerializeField]
        public Image screenShotConfirmImage;
        [SerializeField]
        public Button buttonCancelAfter;
        [SerializeField]
        public Button buttonTwitterAfter;
        [SerializeField]
        public Button buttonLineAfter;
        [SerializeField]
        public Button buttonSaveAfter;
        [SerializeField]
        public Button buttonRetrayAfter;
        /// <summary>
        /// Only one capture lives at a time: a new capture destroys the previous texture and the
        /// sprites built on it, and saving destroys it as well.
        /// </summary>
        public Texture2D currentScreenShotTex;

        [SerializeField]
        public Button buttonCancelPin;
        [SerializeField]
        public Button buttonVerifyPin;
        [SerializeField]
        public Button buttonGetPinCode;
        [SerializeField]
        public InputField inputFieldPin;
        
        [SerializeField]
        public Button buttonCancelTweet;
        [SerializeField]
        public Button buttonSendTweet;
        [SerializeField]
        public InputField inputFieldTweet;
        [SerializeField]
        public Image smallScrennShotImage;
        [SerializeField]
        public Text accountNameText;

        [SerializeField]
        public Button buttonCancelLINE;
        [SerializeField]
        public Button buttonPostLINE;
        [SerializeField]
        public InputField inputFieldLINE;

        /// <summary>
        /// The values double as indices into popupViewList; NO_POPUP marks that no popup is open
        /// and is the value SaveScreenShot checks.
        /// </summary>
        public enum PopupViewType
        {
            GET_PINCODE = 0,    //認証コード入力入力
            TWEET_CONFIRM,      //ツイート文面確認
            PINCODE_ERROR,      //認証コードエラー
            TWEET_ERROR,        //ツイートエラー
            TWEET_COMPLETE,     //ツイート完了

            LINE_CONFIRM,       //LINE投稿文面確認

            NO_POPUP,           //ポップアップ破棄
        }

        //保存先のパス
        public string saveFilePath;

        // Use this for initialization
        void Start() {

            // Each button gets its confirm or cancel sound through SetPlaySE before its click
            // stream is subscribed.
            buttonBackBefore.SetPlaySE(CalbeTia.SeId.ID_00002_CANCEL);
            buttonBackBefore.onClick
                .AsObservable()
                .Subscribe(x =>
                {
                    //ブラシ状態に戻す
                    OnClickBackBeforeButton();

                });

            finderImage.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            finderImage.OnPointerClickAsObservable()
                .Subscribe(x =>
                {
                    // Hiding the finder and back button here, before the capture coroutine waits
                    // for end of frame, keeps them out of the captured image; CaptureScreenshot
                    // turns them back on.
                    finderImage.gameObject.SetActive(false);
                    buttonBackBefore.gameObject.SetActive(false);
                    StartCoroutine(CaptureScreenshot());
                });



            buttonCancelAfter.SetPlaySE(CalbeTia.SeId.ID_00002_CANCEL);
            buttonCancelAfter.onClick
                .AsObservable()
                .Subscribe(x =>
                {
                    // Closes all three groups before handing control back, so no screenshot UI
                    // stays visible.
                    HideAllView();
                
                    //ブラシ状態に戻す。
                    OnClickCancelAfterButton();

                });

            buttonTwitterAfter.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            buttonTwitterAfter.onClick
                .AsObservable()
                .Subscribe(x =>
                {
                    ShowPopUp(PopupViewType.TWEET_CONFIRM);
                });

            // The LINE button is forced visible at start, whatever its saved active state.
            buttonLineAfter.gameObject.SetActive(true);   //ラインは表示
            buttonLineAfter.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            buttonLineAfter.onClick
                .AsObservable()
                .Subscribe(x =>
                {
                    ShowPopUp(PopupViewType.LINE_CONFIRM);
                });


            buttonSaveAfter.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            buttonSaveAfter.onClick
                .AsObservable()
                .Subscribe(x =>
                {
                    // Saving runs as a coroutine, but the gallery write happens synchronously in
                    // its first step.
                    StartCoroutine(ScreenShotWriteFileProcess());

                });

            buttonRetrayAfter.SetPlaySE(CalbeTia.SeId.ID_00002_CANCEL);
            buttonRetrayAfter.onClick
                .AsObservable()
                .Subscribe(x =>
                {
                    // Retry only switches views; the current texture stays until the next capture
                    // replaces it.
                    HideAllView();
                    ShowBeforeCaptureView();
                });

            // This close button and the pin, tweet and LINE cancel buttons all just close the
            // popup through HidePopUp.
            circleCloseButton.SetPlaySE(CalbeTia.SeId.ID_00002_CANCEL);
            circleCloseButton.onClick
                .AsObservable()
                .Subscribe(x =>
                {
                    HidePopUp();
                });

            buttonCancelPin.SetPlaySE(CalbeTia.SeId.ID_00002_CANCEL);
            buttonCancelPin.onClick
                .AsObservable()
                .Subscribe(x =>
                {
                    HidePopUp();
                });

            buttonGetPinCode.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            buttonGetPinCode.onClick
                .AsObservable()
                .Subscribe(x =>
                {
                    Debug.Log("get pincode");
                });

            buttonVerifyPin.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            buttonVerifyPin.onClick
                .AsObservable()
                .Subscribe(x =>
                {
                    Debug.Log("verify code");
                });

            buttonCancelTweet.SetPlaySE(CalbeTia.SeId.ID_00002_CANCEL);
            buttonCancelTweet.onClick
                .AsObservable()
                .Subscribe(x =>
                {
                    HidePopUp();
                });

            buttonSendTweet.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            buttonSendTweet.onClick
                .AsObservable()
                .Subscribe(x =>
                {
                    Debug.Log("tweet message: " + inputFieldTweet.text);
                });


            buttonCancelLINE.SetPlaySE(CalbeTia.SeId.ID_00002_CANCEL);
            buttonCancelLINE.onClick
                .AsObservable()
                .Subscribe(x =>
                        {
                            HidePopUp();
                        });

            buttonPostLINE.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            buttonPostLINE.onClick
                .AsObservable()
                .Subscribe(x =>
                        {
                            Debug.Log("line post message: " + inputFieldLINE.text);
                            //ラインにPOSTする

                            Application.OpenURL("line://msg/text/?" + WWW.EscapeURL(inputFieldLINE.text,System.Text.Encoding.UTF8));
                            
                            HidePopUp();

                        });

        }

        // Update is called once per frame
        void Update() {

        }


        public void HideAllView()
        {
            // Turns off both capture groups and the popup container; callers follow it with a Show
            // method to pick the next group.
            beforeCaptureUIObj.SetActive(false);
            afterCaptureUIObj.SetActive(false);

            popupUIObj.SetActive(false);
        }

        public void ShowBeforeCaptureView(){
            beforeCaptureUIObj.SetActive(true);
            
        }

        public void ShowAfterCaptureView()
        {
            afterCaptureUIObj.SetActive(true);
        }

        /// <summary>
        /// ポップアップ表示
        /// </summary>
        public void ShowPopUp(PopupViewType viewType)
        {
            // The preview is hidden and every panel cleared first, so only the requested panel
            // shows, and the preview comes back only for the tweet and LINE confirms.
            smallScrennShotImage.gameObject.SetActive(false);
            foreach(GameObject go in popupViewList)
            {
                go.SetActive(false);
            }
            popupUIObj.SetActive(true);
            popupViewList[(int)viewType].SetActive(true);

            currentViewType = viewType;

            // The full-screen rect and centered pivot match the Screen.width by Screen.height
            // texture built in CaptureScreenshot.
            Rect rectback = new Rect(0f, 0f, Screen.width, Screen.height);
            Vector2 pivotval = new Vector2(0.5f, 0.5f);

            // Frees the previous preview sprite before a new one is created, so reopening popups
            // does not leave sprites behind.
            DestroyCaptureSprite(smallScrennShotImage);
            switch (viewType)
            {
                case PopupViewType.TWEET_CONFIRM:
                    smallScrennShotImage.gameObject.SetActive(true);
                    // This is the default tweet text, editable in inputFieldTweet; the LINE
                    // version below is the same without the hashtag sign.
                    string setString = "イケ仏と暮らす、戦う！2018秋\n#なむあみだ仏っ！ZZ";
                    inputFieldTweet.text = setString;
                    smallScrennShotImage.sprite =
                        Sprite.Create(currentScreenShotTex,
                        rectback, pivotval, 100.0f);
                    break;
                case PopupViewType.LINE_CONFIRM:
                    smallScrennShotImage.gameObject.SetActive(true);
                    string setStringline = "イケ仏と暮らす、戦う！2018秋\nなむあみだ仏っ！ZZ";
                    inputFieldLINE.text = setStringline;
                    smallScrennShotImage.sprite =
                        Sprite.Create(currentScreenShotTex,
                        rectback, pivotval, 100.0f);
                    break;
                default:
                    break;
            }
        }



        /// <summary>
        /// ポップアップ終了
        /// </summary>
        public void HidePopUp()
        {
            // Clearing the type here is what lets a later save return to the before-capture view.
            currentViewType = PopupViewType.NO_POPUP;
            popupUIObj.SetActive(false);
        }

        /// <summary>
        /// スクリーンショット処理
        /// </summary>
        /// <returns></returns>
        IEnumerator CaptureScreenshot()
        {
            // ReadPixels must run after the frame has finished rendering, so the coroutine waits
            // for end of frame before reading the screen.
            yield return new WaitForEndOfFrame();

            

            // 前回のキャプチャを破棄
            DestroyCaptureSprite(screenShotConfirmImage);
            // Old sprites are released first, because DestroyCaptureSprite recognizes them only by
            // comparing against currentScreenShotTex, which is replaced below.
            DestroyCaptureSprite(smallScrennShotImage);
            if (currentScreenShotTex != null) Destroy(currentScreenShotTex);

            // キャプチャ作成
            Texture2D texture = new Texture2D(Screen.width, Screen.height);
            // Copies the full screen from the current render target into the texture at its
            // origin; Apply uploads the pixels so sprites built on the texture show them.
            texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            texture.Apply();

            //UIを元に戻す
            finderImage.gameObject.SetActive(true);
            buttonBackBefore.gameObject.SetActive(true);

            screenShotConfirmImage.sprite =
                Sprite.Create(texture,
                new Rect(0.0f, 0.0f, Screen.width, Screen.height),
                new Vector2(0.5f, 0.5f), 100.0f);

            //スクリーンショットキープ
            currentScreenShotTex = texture;

            HideAllView();
            ShowAfterCaptureView();

        }

        /// <summary>
        /// スクリーンショット画像をファイルに保存する。
        /// </summary>
        /// <returns></returns>
        IEnumerator ScreenShotWriteFileProcess()
        {
            SaveScreenShot();       

            yield return null;
        }

        private void DestroyCaptureSprite(Image image)
        {
            // Only sprites whose texture is the current capture are destroyed, so a sprite
            // assigned elsewhere is left alone; the texture itself is not destroyed here.
            if (image.sprite != null && image.sprite.texture == currentScreenShotTex)
            {
                Destroy(image.sprite);
                image.sprite = null;
            }
        }


        void OnEnable()
        {
        }

        void OnDisable()
        {
        }

        
        /// <summary>
        /// スクリーンショットを保存する
        /// </summary>
        private void SaveScreenShot()
        {

            var current = System.DateTime.Now;
            // The yyyyMMddHHmmss format gives a 14-digit local timestamp, accurate to the second,
            // for the file name.
            var s = current.ToString("yyyyMMddHHmmss");

            string filename = "brasatia_ss_" + s + ".jpg";

            // Writes the texture into the BrasatiaScreenshots album through NativeGallery, then
            // destroys it. Unity's null check treats a destroyed texture as null, so the next
            // capture skips destroying it again.
            NativeGallery.SaveImageToGallery(currentScreenShotTex, "BrasatiaScreenshots", filename);
            Destroy(currentScreenShotTex);

            //ポップアップ表示中だったらそのまま後続処理終了
            if(currentViewType == PopupViewType.NO_POPUP){
                // With a popup open, the current view stays; otherwise the flow returns to the
                // finder.
                HideAllView();
                ShowBeforeCaptureView();
            }

           

        }
    }
}
