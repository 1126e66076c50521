/*
 * Shows a full-screen notice or FAQ page inside one embedded web view that this component creates
 * and owns. Initialize must run first: it creates the web view as a child, wires the page-script
 * callback and the close button, and subscribes to the header's letter button. Pressing that
 * button sets visible to true, which attaches the cookie from protocol behaviour 0 and loads the
 * notice address built from the server URL and the current sid. A close_btn message from the page,
 * or the close button, sets visible to false, which deactivates the object and hides the web view.
 */
using System.Collections;
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.Object;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Common
{
    public class Notice : MonoBehaviour
    {
        private const string TAG_PARENT = "contents";
        private const string TAG_INNTERHTML = "notice";
        private const string HTML_PATH = "www_game/";

        [SerializeField]
        private GameObject _background = null;
        [SerializeField]
        private GameObject _webviewCamera = null;
        [SerializeField]
        private GameObject _closeButton = null;

        private WebViewObject _webView = null;

        /// <summary>
        /// Rebuilt on every read, so it carries the sid held by GameData at that moment, e.g. sid
        /// abc gives API_SERVER_URL/news/notice?sid=abc.
        /// </summary>
        string url
        {
            get
            {
                string url = FrameworkConfigure.API_SERVER_URL + "/news/notice?sid=" + SingletonObject<GameData>.Instance.sid;
                Debug.Log("Notice url : " + url);
                return url;
            }
        }

        string faqUrl
        {
            get
            {
                // The full notice address, including its sid, is appended as the ref parameter of
                // the static FAQ page.
                string url = FrameworkConfigure.ASSET_STATIC_URL + "/webview/faq.html?ref=" + FrameworkConfigure.API_SERVER_URL + "/news/notice?sid=" + SingletonObject<GameData>.Instance.sid;
                Debug.Log("faq url : " + url);
                return url;
            }
        }

        public bool visible
        {
            get { return gameObject.activeSelf; }

            set
            {
                gameObject.SetActive(value);
                // Hiding returns early, so closing sends no cookie and loads no page.
                if (!value)
                {
                    // ブラウザバック
                    _webView.SetVisibility(value);
                    return;
                }

                CalbeTia.CommunicationProtocol.ProtocolBehaviour protocol = CalbeTia.CommunicationProtocol.ProtocolManager.GetBehaviour(0);
                if (protocol != null)
                {
                    Debug.Log("[Debug log] Cookie NullCheck : Null = " + string.IsNullOrEmpty(protocol.cookie));
                    // The header is added before LoadURL so the notice request carries the
                    // protocol's cookie; without a behaviour the page loads with no cookie.
                    _webView.AddCustomHeader("Cookie", protocol.cookie);
                }
                else
                {
                    Debug.LogWarning("Get Cookie is null !!!!");
                }

                _webView.LoadURL(url);
                _webView.SetVisibility(value);
            }
        }

        public bool visibleFAQ
        {
            set
            {
                // Unlike visible, this setter adds no cookie header, and it loads the FAQ page
                // only when showing.
                gameObject.SetActive(value);
                if (value)
                {
                    _webView.LoadURL(faqUrl);
                }
                _webView.SetVisibility(value);
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public IEnumerator Initialize()
        {
            _closeButton.GetComponent<Button>().onClick.AddListener(OnClickCloseButton);
            // The native close button starts hidden, so closing is otherwise driven by the page's
            // close_btn message.
            _closeButton.SetActive(false);

            _webView = new GameObject("WebViewObject").AddComponent<WebViewObject>();
            Debug.Log("[Debug log] Initialize : Create WebViewObject");

            _webView.gameObject.transform.SetParent(this.transform);
            _webView.Init(
                (msg) =>
                {
                    Debug.Log("call back close button : " + msg);
                    Debug.Log(string.Format("CallFromJS[{0}]", msg));
                    // Only the exact message close_btn closes the view; any other message is only
                    // logged.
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
                null,
                (msg) =>
                {
                    Debug.Log(string.Format("CallOnLoaded[{0}]", msg));
                },
                true,
                (msg) =>
                {
                    Debug.Log(string.Format("CallOnStarted[{0}]", msg));
                }
            );
            _webView.SetMargins(0, 0, 60, 0);
            _webView.SetVisibility(true);

            // お知らせ表示
            HeaderManager.controller.onLetterButton += this.OnClickLetterButton;

            yield return null;
        }

        private void OnClickCloseButton()
        {
            visible = false;
        }

        /// <summary>
        /// お知らせボタン押下時の挙動
        /// </summary>
        private void OnClickLetterButton(object obj)
        {
            Debug.Log("OnClickLetterButton : Notice view");
            visible = true;
        }

        private void OnDestroy()
        {
        }
    }
}
