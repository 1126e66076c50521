/*
 * Holds environment settings and startup wiring as static state.
 * InitializeFrameworkOnBeforeSceneLoad sets up logging, localization, dialogs, serializer
 * resolvers and asset-loading hooks. InitializeCommunicationProtocol registers two protocol
 * behaviours: one for the environment server and one for the API server URL. The API, asset and
 * policy values start null and are filled only from the environment server's reply in
 * SetServerEnvironment, so URLs built from them are incomplete before that coroutine finishes.
 * Release mode means a non-debug build connected to the release server, and it switches server
 * URLs, store item prefixes, store keys and logging.
 */
using MessagePack.Resolvers;
using System.Collections;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.U2D;
using UniRx;
using UnityEngine.Events;

using CalbeTia;
using CalbeTia.IAP;
using CalbeTia.NovelEngine;
using CalbeTia.Object;
using CalbeTia.Manager;
using CalbeTia.CommunicationProtocol;

using Brasatia;
using Dmm = Brasatia.Protocol.Dmm;
using Server = Brasatia.Protocol.Server;

namespace CalbeTia
{
    /// <summary>
    /// 環境に依存した項目を設定するためのクラス
    /// </summary>
    public static class FrameworkConfigure
    {
        /// <summary>
        /// アセットバンドルを暗号化するキー
        /// 取り扱いに注意
        /// </summary>
        public const string AssetBundleCrypterKey = "ASSETBUNDLE_CRYPT_KEY";

        /// <summary>
        /// ゲーム推奨解像度
        /// </summary>
        public static readonly Vector2 RESOLUTION = new Vector2(1024, 576);

        /// <summary>
        /// プリロードのオンオフ
        /// </summary>
        public static bool enablePreloadAssetsOnLoadAssetBundle = false;

        /// <summary>
        /// アセットバンドルのプリロードのオンオフ
        /// </summary>
        public static bool enablePreloadAssetsBundleOnInitializeScene = false;

        /// <summary>
        /// アセットバンドルをキャッシュするかどうか
        /// UnityWebrequest.GetAssetBundle()通信時に第3引数に指定するフラグ
        /// </summary>
        public static readonly bool CACHE_ASSETBUNDLE = true;

        #region Framework server details
        /// <summary>
        /// Name handed to CryptWrapper.setKeyConfig, with the sizes 16 and 8, for each registered
        /// protocol behaviour.
        /// </summary>
        public const string API_DEFAULT_ESSENCE_KEY = "default_essence";
        /// <summary>
        /// Server targets; outside release, SetServerEnvironment sends the member name rather than
        /// its number as the version, so dev002 is sent as "dev002".
        /// </summary>
        public enum ServerName
        {
            release = 0,

            dev001 = 1,
            dev002 = 2,
            dev003 = 3,

            dev101 = 4,
            dev102 = 5,
            dev103 = 6,
        }

        /// <summary>
        /// Decides isReleaseEnvironment together with the build type; a debug build stays
        /// non-release even when this is set to release.
        /// </summary>
        public static ServerName ConnectingServerName = ServerName.release;

        /// <summary>
        /// Written only by the SetServerEnvironment reply; until then they are null, and null
        /// concatenates as empty, so GAME_DATA_URL reads just "/game_data".
        /// </summary>
        private static string _policy_dateTime = default;
        private static string _api_server_url = default;
        private static string _asset_server_url = default;

        /// <summary>
        /// Set from GetAssetBundleUrlSuffix in InitializeFrameworkOnBeforeSceneLoad; before that
        /// ASSET_BUNDLE_URL lacks the platform part.
        /// </summary>
        public static string assetBundleUrlSuffix = default;

        // リリース環境かどうか
        public static bool isReleaseEnvironment
        {
            get
            {
                return !Debug.isDebugBuild && ConnectingServerName == ServerName.release;
            }
        }

        /// <summary>
        /// With static server S, ASSET_BUNDLE_URL is S + "/game_data/asset_bundle/android/" and
        /// EXTERNAL_DATA_URL is S + "/game_data/external_data/"; both suffixes already begin with a
        /// slash.
        /// </summary>
        public static string ASSET_BUNDLE_URL { get { return GAME_DATA_URL + assetBundleUrlSuffix + "/"; } }
        public static string EXTERNAL_DATA_URL { get { return GAME_DATA_URL + GetAssetUrlSuffix() + "/"; } }
        public static string GAME_DATA_URL { get { return _asset_server_url + "/game_data"; } }
        public static string ASSET_STATIC_URL { get { return _asset_server_url; } }

        /// <summary>
        /// Fixed address used by the ServerEnvironment behaviour; it cannot come from the server
        /// reply, because SetServerEnvironment sends its request through this address to obtain the
        /// other URLs.
        /// </summary>
        public static string ENVIRONMENT_API_SERVER_URL
        {
            get
            {
                if (isReleaseEnvironment)
                {
                    return "https://api.game.example";
                }
                return "https://dev001-api.game.example/";
            }
        }

        /// <summary>
        /// Each read creates a new MD5 instance, so callers never share one hashing object.
        /// </summary>
        public static HashAlgorithm AssetBundleHashAlgorithm { get { return new MD5CryptoServiceProvider(); } }

        /// ゲーム起動時にAssetBundleの差分が存在するかどうかをチェックするか
        public static bool IsCheckAssetBundleChangedOnSceneLoad { get { return false; } }

        /// アセットバンドル検証が有効かどうか
        public static bool IsValidateAssetBundle { get { return false; } }

        /// <summary>
        /// The IAP callback, finish and image URLs read the server fields at each access, so they
        /// follow the values received by SetServerEnvironment.
        /// </summary>
        public static string DmmIapCallbackUrl
        {
            get
            {
                return FrameworkConfigure.API_SERVER_URL + "/dmm_unauth/create";
            }
        }

        public static string DmmIapFinishUrl
        {
            get
            {
                return FrameworkConfigure.API_SERVER_URL + "/dmm/commit";
            }
        }

        public static string DmmIapBaseImageUrl
        {
            get
            {
                return FrameworkConfigure.ASSET_STATIC_URL + "/dmm_iap_item_image/";

            }
        }
        #endregion

        /// <summary>
        /// フレームワークの初期化を行うメソッド
        /// </summary>
        public static void InitializeFrameworkOnBeforeSceneLoad()
        {
            Debug.Log("Release Build?=" + isReleaseEnvironment);
            Debug.Log("Hash=" + BuildInfo.commitHash);
            // The two log lines above run before logging is switched off, so they print even in
            // release; after this, the whole Unity logger is silent there.
            Debug.unityLogger.logEnabled = isReleaseEnvironment == false;

            assetBundleUrlSuffix = FrameworkConfigure.GetAssetBundleUrlSuffix();

            //多言語対応データ
            Localization.AddLanguage(LanguageId.JPN, SystemLanguage.Japanese, "JPN", "Japanese");

            ApplicationUtility.debugLanguage = SystemLanguage.Japanese;

            // アセットバンドルのプリロード設定
            AssetBundleManager.persistentAssetBundleNames = new string[]
            {
                    AssetbundleID.COMMON_SOUND_SE,
            };

            // ダイアログのプレハブの規定値を指定しておく
            CommonDialog.prefabName = "BrasatiaCommonDialog";

            // リソースの読み込みエラーがあった場合に遷移をするシーンを指定しておく
            CommonDialog.forwardSceneNameOnCriticalError = SceneID.BOOT;

            // プロトコルハンドラの受信ハンドラ
            ProtocolManager.OnReceiveResponce.Subscribe((ResponceChange a) =>
            {
                ////受信データをアプリ内リソースに反映する
                GameData.Instance.ChangeData(a);
            });

            // Outside release, every GameData update also dumps the full data for inspection.
            if (isReleaseEnvironment == false)
            {
                GameData.OnUpdated.Subscribe((_) => GameData.Instance.Dump());
            }

            // アセットのロード設定
            SpriteAtlasManager.atlasRequested += AssetBundleManager.EnqueueLateBindingSpriteAtlas;

            // シリアライザのリゾルバの登録
            CompositeResolver.RegisterAndSetAsDefault(GeneratedResolver.Instance, BuiltinResolver.Instance, PrimitiveObjectResolver.Instance);

            // Registers the coroutine that holds an asset download until the player dismisses the
            // size confirmation dialog.
            AssetBundleManager.onWaitDownloadConfirm += OnWaitDownloadConfirm;
            AssetBundleManager.tryBindSpriteAtlasOnLateBindRequested = true;

            // AssetLoader
            InitializeAssetLoader();
        }

        public static void InitializeFrameworkOnAfterSceneLoad()
        {
            // The IAP manager instance has to exist before its item prefix can be set below.
            SingletonMonoBehaviour<IAPManager>.SetupInstance();
            if (isReleaseEnvironment)
            {
                SingletonMonoBehaviour<IAPManager>.Instance.itemIdPrefix = "com.example.games.app.";
            }
            else
            {
                SingletonMonoBehaviour<IAPManager>.Instance.itemIdPrefix = "com.example.games.dev.";
            }

            // セーフエリア外のプレハブを設定しておく
            GameObject.Instantiate(Resources.Load("BrasatiaOutsideSafeArea"), SingletonMonoBehaviour<SceneSystemManager>.Instance.globalRootCanvas.canvasHolder);
        }

        #region Asset loading
        /// <summary>
        /// Maps novel-engine ids to bundle and asset names, using only the first id. Background ids
        /// are parsed as integers and zero-padded to five digits, so "42" becomes asset "00042";
        /// int.Parse throws on a non-numeric id. Character ids are used unchanged for both the
        /// bundle and the asset.
        /// </summary>
        static void InitializeAssetLoader()
        {
            // 背景
            NovelEngine.BackgroundImpl.Instance.AssetBundleNameDelegate = (string[] ids) =>
            {
                int num = int.Parse(ids[0]);
                return AssetbundleID.BACKGROUND(string.Format("{0:D5}", num));
            };
            NovelEngine.BackgroundImpl.Instance.AssetNameDelegate = (string[] ids) =>
            {
                int num = int.Parse(ids[0]);
                return string.Format("{0:D5}", num);
            };
            // キャラクタ
            NovelEngine.CharacterImpl.Instance.AssetBundleNameDelegate = (string[] ids) =>
            {
                return AssetbundleID.ADV_COMMON_PORTRAIT(ids[0]);
            };
            NovelEngine.CharacterImpl.Instance.AssetNameDelegate = (string[] ids) =>
            {
                return string.Format("{0}", ids[0]);
            };
        }

        static IEnumerator OnWaitDownloadConfirm(int byteSize)
        {
            bool isDone = false;
            // The size is shown in megabytes with two decimals; the float cast keeps the division
            // from truncating, so 5,242,880 bytes shows as 5.00MB.
            string message = $"ゲームを開始するための更新データがあります\nダウンロードをしてよろしいですか？\nファイルサイズ : {((float)byteSize / 1024 / 1024).ToString("0.00")}MB\n\n通信環境のよい場所で\nWi-fi 環境でのダウンロードをお勧めします";
            CommonDialog.ShowAssetDialog(message, () =>
            {
                isDone = true;
            });

            // Yields one frame at a time until the dialog callback sets isDone.
            while (!isDone)
            {
                yield return null;
            }
        }
        #endregion Asset loading

        #region API

        /// <summary>
        /// Ids under which the two behaviours are registered; SetServerEnvironment sends with
        /// ServerEnvironment, and DmmCommitPaymentImplement sends with 0, the DefaultAPI id.
        /// </summary>
        enum ProtocolBehaviourID
        {
            DefaultAPI = 0,
            ServerEnvironment = 1,
        }

        /// <summary>
        /// API_SERVER_URL is read at the time of this call, so the DefaultAPI behaviour targets the
        /// fetched app server only if SetServerEnvironment has already completed.
        /// </summary>
        public static void InitializeCommunicationProtocol()
        {
            InitializeProtocolBehaviour((int)ProtocolBehaviourID.DefaultAPI, API_SERVER_URL);
            InitializeProtocolBehaviour((int)ProtocolBehaviourID.ServerEnvironment, ENVIRONMENT_API_SERVER_URL);
        }

        /// <summary>
        /// Builds one behaviour with its own 128-bit CryptWrapper, registers it under id, then
        /// attaches the same error handler for status 9 and statuses 94 through 99.
        /// </summary>
        private static void InitializeProtocolBehaviour(int id, string url)
        {
            var behaviour = new ProtocolBehaviour(url);

            // APIの暗号化キー
            var wrapper = new CryptWrapper(Crypt.KeySize.SIZE_128);
            wrapper.setKeyConfig(API_DEFAULT_ESSENCE_KEY, 16, 8);
            behaviour.cryptWrapper = wrapper;
            ProtocolManager.RegistBehaviour(id, behaviour);


            behaviour.RegistStatusCallback(94, (ResponseAbnormal a) =>
            {
                HandleApiError(a.status);
            });
            behaviour.RegistStatusCallback(95, (ResponseAbnormal a) =>
            {
                HandleApiError(a.status);
            });
            behaviour.RegistStatusCallback(9, (ResponseAbnormal a) =>
            {
                HandleApiError(a.status);
            });
            behaviour.RegistStatusCallback(98, (ResponseAbnormal a) =>
            {
                HandleApiError(a.status);
            });
            behaviour.RegistStatusCallback(99, (ResponseAbnormal a) =>
            {
                HandleApiError(a.status);
            });
            behaviour.RegistStatusCallback(97, (ResponseAbnormal a) =>
            {
                HandleApiError(a.status);
            });
            behaviour.RegistStatusCallback(96, (ResponseAbnormal a) =>
            {
                HandleApiError(a.status);
            });
        }

        /// <summary>
        /// Maps a status to a message and shows a critical error dialog. Statuses 94, 95 and 99
        /// show the dialog with null text; any status not listed falls through the switch and
        /// produces only the log line.
        /// </summary>
        public static void HandleApiError(int status)
        {
            Debug.Log("API status=" + status);
            switch (status)
            {
                case 94:
                case 95:
                case 99:
                    HandleApiError(null);
                    break;
                case 1001:
                    HandleApiError("ゲームにログインできませんでした。リリースまでお待ちください。");
                    break;
                case 9:
                    HandleApiError("ユーザーの認証に失敗しました。\nしばらくしてからアクセスしてみてください。");
                    break;
                case 98:
                    HandleApiError("現在メンテナンス中です。");
                    break;
                case 96:
                case 97:
                    HandleApiError("セッションが切断されました。\nタイトル画面に戻ります。");
                    break;
            }
        }

        private static void HandleApiError(string text)
        {
            // Input blocking is released before the dialog opens so the dialog can receive input.
            SceneSystemManager.SetInputBlocking(false);

            CommonDialog.ShowCriticalErrorDialog(text);
        }

        #endregion API

        public static string API_SERVER_URL
        {
            get { return _api_server_url; }
        }

        public static string Policy_DateTime
        {
            get { return _policy_dateTime; }
        }

        /// <summary>
        /// Coroutine that asks the environment server for the app, static and policy values. With
        /// no version given, release sends Application.version and other builds send the server
        /// name, for example "dev001". If no reply arrives, isDone stays false and the coroutine
        /// keeps yielding.
        /// </summary>
        public static IEnumerator SetServerEnvironment(string version = null)
        {
            bool isDone = false;
            if (version == null)
            {
                if (isReleaseEnvironment)
                {
                    string str = string.Empty;
                    version = str + Application.version;
                }
                else
                {
                    version = ConnectingServerName.ToString();
                }
            }
            Debug.Log("GetVersionInfo:version = " + version);
            // サーバー環境の設定
            var request = new Server.RequestServerEnv();
            request.v = version;
            // The reply callback writes all three fields before setting isDone, so code running
            // after the coroutine sees them filled.
            Server.Protocol_ServerEnv.Send(request, a => {
                Debug.Log("Protocol_ServerEnv.Send done. IsDevelopmentMode=" + Debug.isDebugBuild);
                _policy_dateTime = a.data.result.eula;
                _api_server_url = a.data.result.app_server;
                _asset_server_url = a.data.result.static_server;
                isDone = true;
            }, identify: (int)ProtocolBehaviourID.ServerEnvironment);
            while (!isDone)
            {
                yield return null;
            }
        }

        /// <summary>
        /// The pieces join to "/asset_bundle/android", which follows "/game_data" directly in
        /// ASSET_BUNDLE_URL.
        /// </summary>
        public static string GetAssetBundleUrlSuffix()
        {
            return "/" + "asset_bundle" + "/" + "android";
        }

        /// <summary>
        /// GoogleAPIの公開鍵を返す
        /// </summary>
        /// <returns></returns>
        public static string GOOGLEPLAY_IAP_PUBLIC_KEY()
        {
            // Release builds pass the release key to the store configuration in
            // IAPForDefault.Initialize; all other builds pass the development key.
            if (isReleaseEnvironment)
            {
                return "GOOGLEPLAY_PUBLIC_KEY_RELEASE";
            }
            return "GOOGLEPLAY_PUBLIC_KEY_DEV";
        }

        public static string GetAssetUrlSuffix()
        {
            return "/" + "external_data";
        }
        public static string STREAMING_ASSETS_URL
        {
            get { 
                // Built from the static server URL, so it is complete only after
                // SetServerEnvironment.
                return FrameworkConfigure.ASSET_STATIC_URL + "/client/StreamingAssets/WebGL/";
            }
        }

        public static string urlCacheToken;

        public static bool IsAssetServerUrlAssigned
        {
            get
            {
                // True once SetServerEnvironment has stored a non-empty static server URL.
                return !string.IsNullOrEmpty(ASSET_STATIC_URL);
            }
        }

        /// <summary>
        /// Sends the commit for paymentId through behaviour 0 (DefaultAPI), then calls onSuccess
        /// with null or onFailed depending on a.IsSuccess; no receipt data is passed on success.
        /// </summary>
        public static void DmmCommitPaymentImplement(string paymentId, System.Action<PurchaseResult> onSuccess, System.Action onFailed)
        {
            // DMMの決済完了APIコール
            var request = new Dmm.RequestDmmCommit();
            request.id = paymentId;
            Dmm.Protocol_DmmCommit.Send(request, (a) =>
            {
                if (a.IsSuccess)
                {
                    Debug.Log("購入に成功しました。");
                    Debug.Log("ペイメントID: " + paymentId);
                    onSuccess(null);
                }
                else
                {
                    Debug.Log("購入に失敗しました。");
                    onFailed();
                }
            }, identify: 0);
        }

        public static readonly string LOCALIZATION_ASSET_BUNDLE_NAME = "Localization";
        public static readonly string LOCALIZATION_ASSET_NAME = "localize_text";

        public const string TAP_EFFECT_PATH = "TapEffect/TapParticle";

        // 全ScenePrefab共通で使用するローディングUIプレハブ名
        public const string COMMON_LOADING_UI_PREFAB_NAME = "UI/BrasatiaLoadingUI";
    }
}
