/*
 * Sets up the boot scene and moves on to the title scene. Initialize resets options, dialogs,
 * header and asset bundles, then picks how booting starts: a debug build hides the tap filter and
 * offers a start button and a server switcher; otherwise the first visit waits for one tap on the
 * filter and later visits boot at once. Boot settles the server environment, points protocol
 * behaviour 0 at the API URL and changes scene. The cache-clear popup clears asset bundles and
 * reloads this scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalbeTia;
using CalbeTia.CommunicationProtocol;
using CalbeTia.MVC;
using Brasatia.Option;
using UnityEngine;
using CalbeTia.Object;
using UnityEngine.Events;
using UnityEngine.UI;
using CalbeTia.Manager;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UniRx;
using UniRx.Triggers;
using Brasatia.Boot;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace Brasatia
{
    public class BootController : ControllerBase
    {
        public Button bootButton;
        public Button cacheClearButton;
        public Button setServerEnvironemntButton;
        public InputField serverEnvironmentInputField;
        public Image filterImage;
        public BootCacheClearPopup bootCacheClearPref;
        
        private BootCacheClearPopup bootCacheClearPopup;

        // 初回起動か否か
        private static bool isFirstTime = true;

        protected override string[] GetRequiredAssetBundles()
        {
            return null;
        }
        
        protected override IEnumerator Initialize()
        {
            // ① オプションの初期化
            OptionPrefs.InitOption();
            OptionPrefs.volumeData.SetInitVolume();
            
            // Adjustの初期化
            AdjustUtil.Initialize();
            
            // ダイアログの全削除
            CommonDialog.ClearAllDialog();

            // ヘッダマネージャのセットアップ
            HeaderManager.Instance.Setup();
            
            HeaderManager.controller.headerVisible = false;
            HeaderManager.menuController.menuVisible = false;
            
            // ③ assetBundleManagerを再初期化
            AssetBundleManager.UnloadAssetBundle();
            FrameworkConfigure.InitializeCommunicationProtocol();
            // Take(1) lets only the first tap on the filter start Boot, so repeated taps cannot
            // change scene twice.
            this.filterImage.OnPointerClickAsObservable().Take(1).Subscribe(_ => {
                this.StartCoroutine(this.Boot());
            });

            this.cacheClearButton.OnClickAsObservable().Subscribe(_ =>
            {
                //ボタンを押してキャッシュのクリアをやって、そこから
                CreateCacheClearPopup();
            });
            
            //デバッグビルドの場合のみ、デバッグ用のボタンが使える
            if (Debug.isDebugBuild)
            {
                // Hiding the filter removes the tap-to-boot path, leaving the GameStart button as
                // the way in.
                this.filterImage.gameObject.SetActive(false);
     
                // 「GameStart」タップで本編に移る
                this.bootButton.onClick.AddListener (() => {
                    this.StartCoroutine (this.Boot ());
			    });

                // 接続するサーバを変更する(再起動)
                this.setServerEnvironemntButton.onClick.AddListener (() => {
                    try {
                        // Case-insensitive parse; unknown text throws, which is caught and logged
                        // with nothing changed. A match is written back in the enum's own spelling
                        // before the server is switched.
                        FrameworkConfigure.ServerName enumServerName = (FrameworkConfigure.ServerName)Enum.Parse (typeof(FrameworkConfigure.ServerName), this.serverEnvironmentInputField.text, true);
				        this.serverEnvironmentInputField.text = enumServerName.ToString ();
				        FrameworkConfigure.ConnectingServerName = enumServerName;
				        this.StartCoroutine (FrameworkConfigure.SetServerEnvironment (enumServerName.ToString ()));
                    } catch (Exception) {
                        Debug.LogError ("invalid server name:" + this.serverEnvironmentInputField.text);
                    }
			    });
                this.serverEnvironmentInputField.text = FrameworkConfigure.ConnectingServerName.ToString ();
            }
            else if (isFirstTime)
            {
                // 最初の起動の時は、ボタンはクリックできずこちらで起動
            }
            else
            {
                // bootシーンに入った時は、ヘッダとかメニューはみんな消して起動させる
                foreach (Transform child in this.filterImage.transform)
                {
                    Debug.Log("child.name=" + child.name);
                    // Later visits hide the filter's children, so nothing is shown while booting
                    // starts immediately.
                    child.gameObject.SetActive(false);
                }
                this.StartCoroutine(this.Boot());
            }

            // Cleared after the first pass, so a return to this scene, e.g. after a cache clear,
            // boots without waiting for a tap in non-debug builds.
            isFirstTime = false;
            yield return null;
        }
        
        private IEnumerator Boot() 
        {
            // The environment must be settled first, since the base URL is copied from
            // API_SERVER_URL right after.
            yield return FrameworkConfigure.SetServerEnvironment(null);
            ProtocolManager.GetBehaviour(0).baseUrl = FrameworkConfigure.API_SERVER_URL;
            SceneSystemManager.ChangeScene(SceneID.TITLE);
        }
        
        protected override void Release()
        {
            
        }

        /// <summary>
        /// キャッシュクリアポップアップの作成
        /// </summary>
        private void CreateCacheClearPopup() {
            //prefabからキャッシュクリア確認のためのポップアップを出す
            this.bootCacheClearPopup = Instantiate(this.bootCacheClearPref);
            HeaderManager.SetFrontUI(this.bootCacheClearPopup.gameObject);
            // Initialize runs after the popup is placed in front, and confirmButton is wired here
            // because the popup itself leaves it alone.
            this.bootCacheClearPopup.Initialize();
            
           //ポップアップ中の確認ボタンを押したらキャッシュをクリアして、シーンチェンジ
           this.bootCacheClearPopup.confirmButton.onClick.AsObservable().Subscribe (_ => {
               this.CacheClear ();
           });
        }
        
        private void CacheClear() {
            AssetBundleManager.Instance.ClearAssetBundle ();
            SceneSystemManager.ChangeScene (SceneID.BOOT);
        }
    }
}
