/*
 * Shows a gacha's detail page in an embedded web view. Initialize creates the WebViewObject as a
 * child, wires its callbacks and loads the page once. VisibleDetail stores the gacha id and sets
 * visible, which toggles this object, adds the cookie header, reloads the page when showing and
 * toggles the web view. A close_btn message from the page or the close button hides it again.
 * Initialize must run first, because the visible setter uses the web view it creates.
 */
namespace Brasatia.GachaTop
{
    using System.Collections;
    using System.Collections.Generic;
    using CalbeTia;
    using CalbeTia.CommunicationProtocol;
    using CalbeTia.Manager;
    using CalbeTia.Sound;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;

    /// <summary>
    /// ガチャの詳細
    /// </summary>
    public class GachaDetail : MonoBehaviour
    {
        private int _gachaId = 0;

        private const string TAG_PARENT = "contents";
        private const string TAG_INNTERHTML = "notice";

        private const string HTML_PATH = "www_game/";

        [SerializeField]
        private GameObject _background;
        [SerializeField]
        private GameObject _webviewCamera;
        [SerializeField]
        private GameObject _closeButton;

        private WebViewObject _webView;

        /// <summary>
        /// Picks the base address for the connected server; for any server name not listed the
        /// result is empty, so the detail URL is just the id.
        /// </summary>
        private string url
        {
            get {
                string url = string.Empty;
                switch (FrameworkConfigure.ConnectingServerName)
                {
                    case FrameworkConfigure.ServerName.dev001:
                        url = "https://dev001-app.example/gachadetail?gacha_id=";
                        break;
                    case FrameworkConfigure.ServerName.dev002:
                        url = "https://dev002-app.example/gachadetail?gacha_id=";
                        break;
                    case FrameworkConfigure.ServerName.dev003:
                        url = "https://dev003-app.example/gachadetail?gacha_id=";
                        break;
                    case FrameworkConfigure.ServerName.release:
                        url = "https://app.example/gachadetail?gacha_id=";
                        break;
                }
                return url;
            }
        }

        public bool visible
        {
            get { return gameObject.activeSelf; }
            set {
                gameObject.SetActive(value);

                // Adds the cookie of protocol behaviour 0 before any load. If that behaviour is
                // missing, only a warning is logged and loading still goes ahead.
                var proto = ProtocolManager.GetBehaviour(0);
                if (proto != null)
                {
                    _webView.AddCustomHeader("Cookie", proto.cookie);
                }
                else
                {
                    Debug.LogWarning("Get Cookie is null !!!!");
                }

                if (value)
                {
                    var detailUrl = url + _gachaId;
                    _webView.LoadURL(detailUrl);
                }

                // Runs for both values so the web view follows this object's active state.
                _webView.SetVisibility(value);
            }
        }

        public IEnumerator Initialize()
        {
            // クローズボタンを非活性にしておく
            _closeButton.GetComponent<Button>().onClick.AddListener(OnClickCloseButton);
            _closeButton.SetActive(false);

            // WEBVIEW用のGameObjectを生成
            _webView = new GameObject("WebViewObject").AddComponent<WebViewObject>();
            _webView.gameObject.transform.SetParent(this.transform);

            // The first callback gets messages from page script; only the string close_btn acts,
            // hiding the view through the visible setter. The error, loaded and started callbacks
            // only log.
            _webView.Init(
              // コールバックお名前固定しときます
              (msg) =>
              {
                  Debug.Log("call back close button : " + msg);
                  Debug.Log(string.Format("CallFromJS[{0}]", msg));

                  if (msg == "close_btn")
                  {
                      visible = false;
                  }
              },
              true,
              string.Empty,
              (msg) =>
              {
                  Debug.Log(string.Format("CallOnError[{0}]", msg));

              },
              /* shouldOverrideUrlLoading */ null,
              (msg) =>
              {
                  Debug.Log(string.Format("CallOnLoaded[{0}]", msg));
              },
              true,
              (msg) =>
              {
                  Debug.Log(string.Format("CallOnStarted[{0}]", msg));
              });

            _webView.SetMargins(0, 0, 60, 0);
            _webView.SetVisibility(true);

            _background.SetActive(true);//背景おんおん
            // Uses the current _gachaId, which is still 0 unless VisibleDetail ran before
            // Initialize.
            var detailUrl = url + _gachaId;
            _webView.LoadURL(detailUrl);

            yield return null;
        }

        /// <summary>
        /// Hiding goes through visible so the web view is hidden along with this object.
        /// </summary>
        private void OnClickCloseButton()
        {
            SoundConfigure.Play(SeId.ID_00002_CANCEL);
            visible = false;
        }

        /// <summary>
        /// The id is stored before visible is set, because the setter builds the URL from it.
        /// </summary>
        public void VisibleDetail(int gachaId)
        {
            Debug.Log("VisibleDetail : GachaDetail view");
            _gachaId = gachaId;
            visible = true;
        }

        private void OnDestroy()
        {
        }
    }
}// ネームスペースここまで
