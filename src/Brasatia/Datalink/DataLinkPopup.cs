/*
 * Runs a two-route account transfer dialog. A top menu opens a data-link or a model-change
 * description popup. From there the player either issues a password for the current login, or
 * enters another login's id and password to take it over. The issue route runs from the password
 * popup to a DatalinkSet request to a completion view. The take-over route runs from the id popup
 * to a DatalinkConfirm request, then to a confirm view with the found player's name and level,
 * then to DatalinkConnect, which rewrites the saved login data and leads to the title scene. Child
 * popups are created by SetPopup and kept in fields so later callbacks can hide, reshow or destroy
 * them, and each request blocks scene input until its reply handler releases it.
 */
using System;
using System.Collections.Generic;
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.Sound;
using UnityEngine;
using UnityEngine.UI;
using Brasatia.Common;
using CalbeTia.CommunicationProtocol;
using Brasatia.Protocol.Datalink.Confirm;
using Brasatia.Protocol.Datalink.Connect;
using UniRx;
using Brasatia.Protocol.Datalink.Set;

namespace Brasatia.Datalink
{
    public class DataLinkPopup : MonoBehaviour
    {
        public Button closeButton;
        public Button datalinkButton;
        public Button modelChangeButton;
        public Button notesButton;
        public Button contactButton;
        public GameObject top;
        public GameObject popupHolder;

        public DataLinkDescriptionView datalinkDescriptionPopupPrefab;
        /// <summary>
        /// Holds the open data-link description popup. The id and password popups hide it, and
        /// their back buttons reactivate it, so it must exist before either is opened from the
        /// data-link route.
        /// </summary>
        private DataLinkDescriptionView datalinkDescriptionPopup;

        public ModelChangeDescriptionView modelChangeDescriptionPopupPrefab;
        /// <summary>
        /// Holds the open model-change description popup. On the model-change route the id and
        /// password popups hide it, and their back buttons reactivate it.
        /// </summary>
        private ModelChangeDescriptionView modelChangeDescriptionPopup;

        public OutputPasswordView outputPasswordPopupPrefab;
        private OutputPasswordView outputPasswordPopup;

        public InputIDView inputIDPopupPrefab;
        /// <summary>
        /// Kept alive behind the confirm view: confirm and connect read the id and password from
        /// its fields at send time, and a failed reply shows its notfound object.
        /// </summary>
        private InputIDView inputIDPopup;

        public InputConfirmView inputConfirmPopupPrefab;
        /// <summary>
        /// Reused for the completion step, where CompleteConnectView switches its texts and buttons
        /// instead of creating a new popup.
        /// </summary>
        private InputConfirmView inputConfirmPopup;

        public CompleteOutputView completeOutputPopupPrefab;
        private CompleteOutputView completeOutputPopup;

        /// <summary>
        /// Holds the single-use CONFIRM subscription of the confirm view so that its own handler
        /// can dispose it before sending the connect request.
        /// </summary>
        private IDisposable inputConfirmIDisposable = null;

        // プロトコル通信で使用する成功コード.
        private const int RESPONSE_CODE_OK = 200;

        // 復号できない旨のステータスコード.
        private const int STATUS_UNAUTHORIZED = 9;

        // 復号エラー.
        private const int STATUS_FAIL_DECRYPT = 95;

        /// <summary>
        /// Read once by Initialize and captured in the button handlers. True offers only the INPUT
        /// route from the description popups and false only the OUTPUT route, so changing it after
        /// Initialize does not affect buttons already wired.
        /// </summary>
        public bool isDatalinkInput = true;

        /// <summary>
        /// Raw reply layout parsed by DmmResponce. data may be encrypted with iv, and status, time
        /// and token are copied onto the ResponseCommon unchanged.
        /// </summary>
        private struct DataReceiveFormat
        {
            public string iv;
            public string data;
            public string token;
            public int status;
            public int time;
        }

        #region Component

        /// <summary>
        /// Platform type as an int; it is sent as type and also hashed into key.
        /// </summary>
        private int getPlfmType
        {
            get { return (int) Consts.CurrentPlatformType; }
        }

        /// <summary>
        /// Current time through Date.ToUnixTime, truncated to int. Each request reads it once so
        /// the t value sent and the value hashed into key are identical.
        /// </summary>
        private int getNow
        {
            get
            {
                DateTime now = DateTime.Now;
                int timestamp = (int) Date.ToUnixTime(now);
                return timestamp;
            }
        }

        #endregion

        public void Initialize()
        {
            bool isInput = isDatalinkInput;

            //【データ連携】ボタンが押された際はデータ連携入力画面を表示
            datalinkButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            // Hides the top menu before opening the description; the data-link description's back
            // button restores it.
            datalinkButton.onClick.AsObservable().Subscribe(a =>
            {
                SetVisibleTop(false);
                DataLinkDescriptionDisplay(isInput);
            }).AddTo(this);

            //【機種変更】ボタンが押された際は機種変更引き継ぎ入力画面を表示
            modelChangeButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            // The top menu stays visible here. The model-change route hides it only when the id or
            // password popup opens.
            modelChangeButton.onClick.AsObservable().Subscribe(a =>
            {
                ModelChangeDescriptionDisplay(isInput);
            }).AddTo(this);

            //【キャンセル】ボタンが押された際は閉じる
            closeButton.SetPlaySE(SeId.ID_00002_CANCEL);
            closeButton.onClick.AsObservable().Subscribe(_ =>
            {
                Close();
            }).AddTo(this);

            SetVisibleTop(true);
        }

        /// <summary>
        /// Exactly one of the INPUT or OUTPUT results is handled, chosen by isInput, while CLOSE
        /// always closes the whole dialog. The subscriptions are tied to the description popup's
        /// object, so destroying it with back drops them.
        /// </summary>
        private void DataLinkDescriptionDisplay(bool isInput)
        {
            bool isModelChange = !isInput;
            const bool isDatalink = true;
            datalinkDescriptionPopup = SetPopup(datalinkDescriptionPopupPrefab) as DataLinkDescriptionView;
            datalinkDescriptionPopup.SetUp(isInput);
            datalinkDescriptionPopup.backButton.onClick.AddListener(() =>
            {
                SetVisibleTop(true);
                Destroy(datalinkDescriptionPopup.gameObject);
            });

            if (isInput)
            {
                datalinkDescriptionPopup.OnResult.Where(res => res == DataLinkDescriptionView.Result.INPUT).Subscribe(_ =>
                {
                    DisplayInputIDView(isDatalink);
                }).AddTo(datalinkDescriptionPopup.gameObject);
            }

            if (isModelChange)
            {
                datalinkDescriptionPopup.OnResult.Where(res => res == DataLinkDescriptionView.Result.OUTPUT).Subscribe(a =>
                {
                    // Hidden rather than destroyed so the password popup's back button can
                    // reactivate it.
                    datalinkDescriptionPopup.gameObject.SetActive(false);
                    OutputPasswordViewDisplay(isDatalink);
                }).AddTo(datalinkDescriptionPopup.gameObject);
            }

            datalinkDescriptionPopup.OnResult.Where(res => res == CommonPopup.Result.CLOSE).Subscribe(_ =>
            {
                Close();
            }).AddTo(datalinkDescriptionPopup.gameObject);
        }

        private void SetVisibleTop(bool isActive)
        {
            top.SetActive(isActive);
            SetVisibleNotesAndContact(isActive);
        }

        private void SetVisibleNotesAndContact(bool isActive)
        {
            notesButton.gameObject.SetActive(isActive);
            contactButton.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// Wired like the data-link description but with isDatalink false. Its result subscriptions
        /// are tied to this dialog rather than the popup, so they last until the dialog itself is
        /// destroyed.
        /// </summary>
        private void ModelChangeDescriptionDisplay(bool isInput)
        {
            const bool isDatalink = false;
            bool isModelChange = !isInput;
            modelChangeDescriptionPopup = SetPopup(modelChangeDescriptionPopupPrefab) as ModelChangeDescriptionView;
            modelChangeDescriptionPopup.SetUp(isInput);
            // Back only destroys the description, because this route never hid the top menu.
            modelChangeDescriptionPopup.backButton.onClick.AddListener(() => { Destroy(modelChangeDescriptionPopup.gameObject); });

            if (isInput)
            {
                modelChangeDescriptionPopup.OnResult.Where(res => res == ModelChangeDescriptionView.Result.INPUT).Subscribe(a =>
                {
                    modelChangeDescriptionPopup.gameObject.SetActive(false);
                    DisplayInputIDView(isDatalink);
                }).AddTo(this);
            }

            if (isModelChange)
            {
                modelChangeDescriptionPopup.OnResult.Where(res => res == ModelChangeDescriptionView.Result.OUTPUT).Subscribe(a =>
                {
                    modelChangeDescriptionPopup.gameObject.SetActive(false);
                    OutputPasswordViewDisplay(isDatalink);
                }).AddTo(this);
            }

            modelChangeDescriptionPopup.OnResult.Where(res => res == CommonPopup.Result.CLOSE).Subscribe(_ =>
            {
                Close();
            }).AddTo(this);
        }

        /// <summary>
        /// isDatalink picks which base layout is shown and which back handler is attached. For data
        /// link, back reactivates the hidden description; for model change, the top menu is hidden
        /// here and restored by back.
        /// </summary>
        private void OutputPasswordViewDisplay(bool isDatalink)
        {
            bool isModelChange = !isDatalink;
            const bool isConfirm = false;
            bool isInput = !isConfirm;

            // This local popup is the one captured by the handlers below.
            OutputPasswordView outputPasswordPopup = SetPopup(outputPasswordPopupPrefab) as OutputPasswordView;

            if (isDatalink)
            {
                outputPasswordPopup.backButton.onClick.AddListener(() =>
                {
                    datalinkDescriptionPopup.gameObject.SetActive(true);
                    Destroy(outputPasswordPopup.gameObject);
                });
            }

            outputPasswordPopup.datalinkBase.gameObject.SetActive(isDatalink);

            if (isModelChange)
            {
                SetVisibleTop(false);
                outputPasswordPopup.backButton.onClick.AddListener(() =>
                {
                    SetVisibleTop(true);
                    modelChangeDescriptionPopup.gameObject.SetActive(true);
                    Destroy(outputPasswordPopup.gameObject);
                });
            }

            outputPasswordPopup.modelChangeBase.gameObject.SetActive(isModelChange);

            // Shows the saved login id, which the completion view shows again next to the
            // password.
            outputPasswordPopup.id.text = CalbeTia.LoginPlayerPrefs.LoadLoginData().id;
            outputPasswordPopup.OnResult.Where(res => res == CommonPopup.Result.CONFIRM).Subscribe(_ =>
            {
                // Only hidden, so the popup object stays in the scene while the set request and
                // the completion view run.
                outputPasswordPopup.gameObject.SetActive(false);
                SendDatalinkSetProtocol(outputPasswordPopup.password1.text, isDatalink);
            }).AddTo(outputPasswordPopup.gameObject);

            outputPasswordPopup.OnResult.Where(res => res == CommonPopup.Result.CLOSE).Subscribe(_ =>
            {
                Close();
            }).AddTo(outputPasswordPopup.gameObject);
        }

        private void SendDatalinkSetProtocol(string pw, bool isDatalink)
        {
            // Input stays blocked until the set response arrives; completion is shown only when
            // the server reports success, else the popup closes.
            SceneSystemManager.SetInputBlocking(true);
            var req = new RequestDatalinkSet()
            {
                password = pw
            };
            Protocol_DatalinkSet.Send(req, (ResponseCommon<ResponseDatalinkSet> a) =>
            {
                if (!a.IsSuccess)
                {
                    SceneSystemManager.SetInputBlocking(false);
                    Close();
                    return;
                }
                // The completion view is opened while input is still blocked, and only then is
                // input released.
                DisplayCompleteOutputView(pw, isDatalink);
                SceneSystemManager.SetInputBlocking(false);
            });
        }

        /// <summary>
        /// Input blocked here is released in DisplayInputConfirmView on both success and failure;
        /// only the protocol-based send path is called.
        /// </summary>
        private void SendConfirm(bool isDatalink)
        {
            SceneSystemManager.SetInputBlocking(true);
            SendConfirm_NOT_STORE_DMM_AND_MOBILE(isDatalink);
        }

        private void SendConfirm_STORE_DMM_AND_UNITY_ANDROID(bool isDatalink)
        {
            Debug.Log("method=SendConfirm_STORE_DMM_AND_UNITY_ANDROID");
            string url = CalbeTia.FrameworkConfigure.API_SERVER_URL + "/datalink/confirm";
            Dictionary<string, string> postData = new Dictionary<string, string>();

            int now = getNow;
            int plfmType = getPlfmType;
            string requestPassword = inputIDPopup.password.text;
            postData.Add("type", "" + plfmType);
            postData.Add("key", GetHash(plfmType, now));
            postData.Add("t", "" + now);
            postData.Add("id", inputIDPopup.id.text);
            postData.Add("pw", requestPassword);
            SendDatalinkConfirmMakeRequest(url, postData, isDatalink);
        }

        private void SendDatalinkConfirmMakeRequest(string callbackUrl, Dictionary<string, string> postData, bool isDatalink)
        {
            Debug.Log("method=SendDatalinkConfirmMakeRequest");
        }

        /// <summary>
        /// Subscribes for the next single external call before invoking the native API, so the
        /// reply is converted by DmmWebglResponce and routed to DisplayInputConfirmView. The id
        /// text must parse as an int, since int.Parse throws on other text.
        /// </summary>
        private void SendConfirm_UNITY_WEBGL(bool isDatalink)
        {
            Action<string> receiveResponse = result =>
                {
                    DisplayInputConfirmView(DmmWebglResponce<ResponseDatalinkConfirm>(result), isDatalink);
                };

            WebGLDMMInterfaceManager.OnReceiveExternalCall.Take(1).Subscribe(receiveResponse);
            int now = getNow;
            int plfmType = getPlfmType;
            DmmWebglNativeAPI.DatalinkConfirm(plfmType, GetHash(plfmType, now), now, int.Parse(inputIDPopup.id.text), inputIDPopup.password.text);
        }

        /// <summary>
        /// The key is makeHashRequestKey of the platform type, a fixed salt string and the
        /// timestamp. The same timestamp must go out as t for the pair to match.
        /// </summary>
        private string GetHash(int plfmType, int unixtime)
        {
            return CalbeTia.Auth.Login.makeHashRequestKey(plfmType, "YOUR_REQUEST_KEY_SALT", unixtime);
        }

        /// <summary>
        /// Builds the confirm request from the id popup's current text. Exactly one send runs
        /// because isModelChange is the negation of isDatalink, and the two callbacks differ only
        /// in the flag they pass to DisplayInputConfirmView.
        /// </summary>
        private void SendConfirm_NOT_STORE_DMM_AND_MOBILE(bool isDatalink)
        {
            bool isModelChange = !isDatalink;
            var req = new RequestDatalinkConfirm();
            int now = getNow;
            int plfmType = getPlfmType;
            req.type = plfmType;
            req.key = GetHash(plfmType, now);
            req.id = inputIDPopup.id.text;
            req.pw = inputIDPopup.password.text;
            req.t = now;

            if (isDatalink)
            {
                Protocol_DatalinkConfirm.Send(req, DisplayInputDatalinkConfirm);
            }
            if (isModelChange)
            {
                Protocol_DatalinkConfirm.Send(req, DisplayInputModelChangeConfirm);
            }
        }

        private ResponseCommon<T> DmmWebglResponce<T>(string json)
        {
            return DmmResponce<T>(json);
        }

        private ResponseCommon<T> DmmAndroidResponce<T>(string json)
        {
            return DmmResponce<T>(json);
        }

        /// <summary>
        /// Parses the reply envelope, decrypts its data with the OPEN_SOCIAL connection's crypt
        /// wrapper when possible, and parses the result as ResponceEncryptionData&lt;T&gt;.
        /// </summary>
        private ResponseCommon<T> DmmResponce<T>(string json)
        {
            Debug.Log("method=DmmResponce");
            var behaviour = ProtocolManager.GetBehaviour((int)ProtocolConstants.APIConnectionKind.OPEN_SOCIAL);
            DataReceiveFormat data = JsonUtility.FromJson<DataReceiveFormat>(json);
            string iv = data.iv;
            string dataString = data.data;
            // Decrypts only when both iv and data are present; when either is null the data text
            // is parsed unchanged.
            if (iv != null && dataString != null)
            {
                dataString = behaviour.cryptWrapper.Decrypt(data.data, data.iv);
            }

            ResponseCommon<T> responseCommon = new ResponseCommon<T>()
            {
                data = JsonUtility.FromJson<ResponceEncryptionData<T>>(dataString),
                status = data.status,
                time = data.time,
                token = data.token
            };
            return responseCommon;
        }

        private void DisplayInputDatalinkConfirm(ResponseCommon<ResponseDatalinkConfirm> res)
        {
            DisplayInputConfirmView(res, true);
        }

        private void DisplayInputModelChangeConfirm(ResponseCommon<ResponseDatalinkConfirm> res)
        {
            DisplayInputConfirmView(res, false);
        }

        /// <summary>
        /// On failure the id popup stays up with notfound shown so the player can retry. On success
        /// a confirm view is created on top. Input is unblocked at the end in both cases.
        /// </summary>
        private void DisplayInputConfirmView(ResponseCommon<ResponseDatalinkConfirm> res, bool isDatalink)
        {
            Debug.Log("method=DisplayInputConfirmView. res.status=" + res.status);
            bool isModelChange = !isDatalink;
            const bool isConfirm = true;

            // Any status but success counts as failure here, so an error never reads the result.
            if (!res.IsSuccess)
            {
                inputIDPopup.notfound.SetActive(true);
            }
            else
            {
                inputConfirmPopup = SetPopup(inputConfirmPopupPrefab) as InputConfirmView;
                inputConfirmPopup.playerName.text = res.data.result.name;
                inputConfirmPopup.level.text = res.data.result.level.ToString();
                SetInputConfirmPopup(isConfirm, isDatalink);

                inputConfirmPopup.backButton.onClick.AddListener(() => { Destroy(inputConfirmPopup.gameObject); });
                // The id and password are read again from the id popup when CONFIRM fires, not
                // taken from the confirm request.
                Action<string> input_action =
                    (a) =>
                    {
                        this.inputConfirmIDisposable.Dispose();
                        SendDatalinkConnect(inputIDPopup.id.text, inputIDPopup.password.text, isDatalink);
                    };
                // Take(1) together with the disposal in the handler means one connect request per
                // confirm view, even if CONFIRM fires again.
                this.inputConfirmIDisposable = inputConfirmPopup.OnResult.Where(result => result == CommonPopup.Result.CONFIRM).Take(1)
                    .Subscribe(input_action).AddTo(inputConfirmPopup);
                // This Close listener is removed by CompleteConnectView once the connect succeeds.
                inputConfirmPopup.closeButton.onClick.AddListener(Close);
            }

            SceneSystemManager.SetInputBlocking(false);
        }

        /// <summary>
        /// Switches the view between its confirm and complete layouts. For example, isConfirm false
        /// with isDatalink true enables only DatalinkCompleteText, the data-link header image and
        /// closeSquareButton, and hides the ok and back buttons.
        /// </summary>
        private void SetInputConfirmPopup(bool isConfirm, bool isDatalink)
        {
            bool isComplete = !isConfirm;
            bool isModelChange = !isDatalink;
            inputConfirmPopup.DatalinkConfirmText.enabled = isConfirm && isDatalink;
            inputConfirmPopup.ModelChangeConfirmText.enabled = isConfirm && isModelChange;
            inputConfirmPopup.DatalinkCompleteText.enabled = isComplete && isDatalink;
            inputConfirmPopup.ModelChangeCompleteText.enabled = isComplete && isModelChange;
            inputConfirmPopup.headerTitleDatalinkImage.enabled = isDatalink;
            inputConfirmPopup.headerTitleModelChangeImage.enabled = isModelChange;
            inputConfirmPopup.closeSquareButton.gameObject.SetActive(isComplete);
            inputConfirmPopup.okButton.gameObject.SetActive(isConfirm);
            inputConfirmPopup.backButton.gameObject.SetActive(isConfirm);
        }

        /// <summary>
        /// Input blocked here is released as the first step of CompleteConnectView.
        /// </summary>
        private void SendDatalinkConnect(string id, string pw, bool isDatalink)
        {
            SceneSystemManager.SetInputBlocking(true);
            SendDatalinkConnect_NOT_STORE_DMM_AND_MOBILE(id, pw, isDatalink);
        }

        private void SendDatalinkConnect_UNITY_WEBGL(string id, string pw, bool isDatalink)
        {
            Action<string> recieveResponse = result =>
                {
                    CompleteConnectView(DmmWebglResponce<ResponseDatalinkConnect>(result), isDatalink);
                };

            // Like the confirm variant, it listens for one external call before the native call is
            // made, and the id must parse as an int.
            WebGLDMMInterfaceManager.OnReceiveExternalCall.Take(1).Subscribe(recieveResponse);
            int now = getNow;
            int plfmType = getPlfmType;
            DmmWebglNativeAPI.DatalinkConnect(plfmType, GetHash(plfmType, now), now, int.Parse(id), pw);
        }

        private void SendDatalinkConnect_UNITY_ANDROID_AND_STORE_DMM(string id, string pw, bool isDatalink)
        {
            Debug.Log("method=SendDatalinkConnect_UNITY_ANDROID_AND_STORE_DMM");
            string url = CalbeTia.FrameworkConfigure.API_SERVER_URL + "/datalink/connect";
            Dictionary<string, string> postData = new Dictionary<string, string>();

            int now = getNow;
            int plfmType = getPlfmType;
            postData.Add("type", "" + plfmType);
            postData.Add("key", GetHash(plfmType, now));
            postData.Add("t", "" + now);
            postData.Add("id", id);
            postData.Add("pw", pw);
            SendDatalinkConnectMakeRequest(url, postData, isDatalink);
        }

        private void SendDatalinkConnectMakeRequest(string callbackUrl, Dictionary<string, string> postData, bool isDatalink)
        {
            Debug.Log("method=SendDatalinkConnectMakeRequest");
        }

        //プロトコル通信のステータスによって状況を表示する処理
        //ステータス⇒意味
        //9⇒未承認
        //95⇒複合化エラー
        private bool IsStausSuccess(int response_status)
        {
            Debug.Log("method=IsStausSuccess. response_status=" + response_status);
            switch (response_status)
            {
                case STATUS_UNAUTHORIZED:
                    Debug.Log("ステータス：未承認. status=" + response_status);
                    return false;
                case STATUS_FAIL_DECRYPT:
                    Debug.Log("ステータス：複合化エラー. status=" + response_status);
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Builds the connect request from the given id and password with a fresh timestamp and
        /// key. Only one of the two sends runs, since isModelChange is the negation of isDatalink.
        /// </summary>
        private void SendDatalinkConnect_NOT_STORE_DMM_AND_MOBILE(string id, string pw, bool isDatalink)
        {
            Debug.Log("method=SendDatalinkConnect_NOT_STORE_DMM_AND_MOBILE");
            bool isModelChange = !isDatalink;
            var req = new RequestDatalinkConnect();
            int now = getNow;
            int plfmType = getPlfmType;
            req.type = plfmType;
            req.key = GetHash(plfmType, now);
            req.id = id;
            req.pw = pw;
            req.t = now;

            if (isDatalink)
            {
                Protocol_DatalinkConnect.Send(req, DatalinkCompleteConnect);
            }
            if (isModelChange)
            {
                Protocol_DatalinkConnect.Send(req, ModelChangeCompleteConnect);
            }
        }

        private void DatalinkCompleteConnect(ResponseCommon<ResponseDatalinkConnect> res)
        {
            CompleteConnectView(res, true);
        }
        
        private void ModelChangeCompleteConnect(ResponseCommon<ResponseDatalinkConnect> res)
        {
            CompleteConnectView(res, false);
        }

        /// <summary>
        /// Input is unblocked before the result is checked, so both outcomes leave the scene
        /// usable.
        /// </summary>
        private void CompleteConnectView(ResponseCommon<ResponseDatalinkConnect> res, bool isDatalink)
        {
            Debug.Log("method=CompleteConnectView");
            SceneSystemManager.SetInputBlocking(false);
            if (!res.IsSuccess)
            {
                // Failure removes the confirm view and leaves the id popup with notfound shown, so
                // the player can retry.
                Destroy(inputConfirmPopup.gameObject);
                inputIDPopup.notfound.SetActive(true);
                return;
            }
            const bool isConfirm = false;
            bool isComplete = !isConfirm;
            // Reuses the open confirm view in its complete layout instead of creating a new popup.
            SetInputConfirmPopup(isConfirm, isDatalink);

            // Clears the saved login before saving the platform_id and password from this reply,
            // so the saved login becomes the connected one.
            LoginPlayerPrefs.ClearData();
            LoginPlayerPrefs.SaveLoginData(new LoginPlayerPrefs.LoginData{ id = res.result.platform_id, pass = res.result.password});

            // RemoveAllListeners drops listeners added by AddListener, including the Close from
            // the confirm step, so both buttons then run only changeTitle.
            inputConfirmPopup.closeButton.onClick.RemoveAllListeners();
            inputConfirmPopup.closeSquareButton.onClick.RemoveAllListeners();
            UnityEngine.Events.UnityAction changeTitle = () =>
            {
                // Destroy is deferred to the end of the frame, so ChangeScene still runs after
                // Close in the same call.
                Close();
                SceneSystemManager.ChangeScene(SceneID.TITLE, true);
            };
            inputConfirmPopup.closeButton.onClick.AddListener(changeTitle);
            inputConfirmPopup.closeSquareButton.onClick.AddListener(changeTitle);
        }

        /// <summary>
        /// Opens the id popup and shows the data-link or model-change base. The matching helper
        /// hides what lies beneath it and wires back to restore it.
        /// </summary>
        private void DisplayInputIDView(bool isDatalink)
        {
            bool isModelChange = !isDatalink;
            inputIDPopup = SetPopup(inputIDPopupPrefab) as InputIDView;

            if (isDatalink)
            {
                DisplayInputIDDatalinkView();
            }

            inputIDPopup.inputDataLinkBase.SetActive(isDatalink);

            if (isModelChange)
            {
                DisplayInputIDModelChangeView();
            }

            inputIDPopup.inputModelChangeBase.SetActive(isModelChange);

            // Not limited to one firing, so after a failed confirm the player can edit the fields
            // and confirm again.
            inputIDPopup.OnResult.Where(res => res == CommonPopup.Result.CONFIRM).Subscribe(a =>
            {
                SendConfirm(isDatalink);
            }).AddTo(inputIDPopup);

            // Destroys the id popup before closing the whole dialog.
            inputIDPopup.OnResult.Where(res => res == CommonPopup.Result.CLOSE).Subscribe(_ =>
            {
                Destroy(inputIDPopup.gameObject);
                Close();
            }).AddTo(inputIDPopup);
        }

        private void DisplayInputIDDatalinkView()
        {
            // Hidden, not destroyed, so back can restore it and a later CLOSE from it still works.
            datalinkDescriptionPopup.gameObject.SetActive(false);
            inputIDPopup.backButton.onClick.AddListener(() =>
            {
                datalinkDescriptionPopup.gameObject.SetActive(true);
                Destroy(inputIDPopup.gameObject);
            });
        }

        private void DisplayInputIDModelChangeView()
        {
            // The model-change description was already hidden by its INPUT handler, so only the
            // top menu is hidden here.
            SetVisibleTop(false);
            inputIDPopup.backButton.onClick.AddListener(() =>
            {
                SetVisibleTop(true);
                modelChangeDescriptionPopup.gameObject.SetActive(true);
                Destroy(inputIDPopup.gameObject);
            });
        }

        /// <summary>
        /// Shows the id read from the saved login data next to the password that was just sent in
        /// the set request.
        /// </summary>
        private void DisplayCompleteOutputView(string pw, bool isDatalink)
        {
            bool isModelChange = !isDatalink;
            CompleteOutputView completeOutputPopup = SetPopup(completeOutputPopupPrefab) as CompleteOutputView;
            completeOutputPopup.id.text = CalbeTia.LoginPlayerPrefs.LoadLoginData().id;
            completeOutputPopup.password.text = pw;
            completeOutputPopup.datalinkBase.gameObject.SetActive(isDatalink);
            completeOutputPopup.modelChangeBase.gameObject.SetActive(isModelChange);

            completeOutputPopup.OnResult.Where(res => res == CommonPopup.Result.CLOSE).Subscribe(res =>
            {
                Close();
            }).AddTo(completeOutputPopup.gameObject);
        }

        /// <summary>
        /// Restores music with ReturnBGM and destroys this dialog's object; every close path in the
        /// class ends here.
        /// </summary>
        private void Close()
        {
            SoundManager.ReturnBGM();
            Destroy(gameObject);
        }

        /// <summary>
        /// Instantiates a popup under popupHolder, fits it, initializes it and returns it. Callers
        /// cast the result to the concrete view with as.
        /// </summary>
        public CommonPopup SetPopup(CommonPopup popupPrefab)
        {
            CommonPopup result = Instantiate(popupPrefab);
            result.gameObject.transform.SetParent(popupHolder.gameObject.transform);
            // Zero offsets pin the popup's edges to its anchors. SetParent keeps the world
            // transform by default, so scale and local position are reset next.
            result.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            result.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            result.GetComponent<RectTransform>().localScale = Vector3.one;
            result.GetComponent<RectTransform>().localPosition = Vector3.zero;
            // Initialize runs only after the popup is placed under its parent.
            result.Initialize();
            return result;
        }
    }
}
