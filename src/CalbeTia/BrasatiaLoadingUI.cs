/*
 * Drives the loading screen. Start loads every sprite under the Resources folder Download/ as a
 * tip image and subscribes to scene-load start, which picks a random tip. It also subscribes to
 * asset bundle progress, which updates a file-name label and a progress bar scaled horizontally.
 * Update spins the loading icon and shows another random tip on each mouse click.
 */
using System;
using System.Collections.Generic;
using CalbeTia.Manager;
using CalbeTia.Net;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace CalbeTia
{
    public class BrasatiaLoadingUI : MonoBehaviour
    {
        public static bool showLoadingProgress = true;

        [SerializeField]
        private Image loadingTipsImage;
        [SerializeField]
        private Image loadingIconImage;
        [SerializeField]
        private Image loadingProgressImage;
        [SerializeField]
        private UnityEngine.UI.Text loadingFileNameText;
        [SerializeField]
        private float rotateSpeed;

        //Tips用のホトケ名を格納するリスト
        List<string> _tipsNames;
        Sprite[] tipsSprites;

        void Start()
        {
            _tipsNames = new List<string>();
            //Tipsしたい画像をリソースの配下に差し込む
            Sprite[] allTipsSprite = Resources.LoadAll<Sprite>("Download/");
            
            foreach (Sprite hotokeImages in allTipsSprite)
            {
                _tipsNames.Add(hotokeImages.name);
            }
            tipsSprites = allTipsSprite;

            //シーンがロードし始めたらここで表示ホトケの取捨選択を行う
            SceneSystemManager.Instance.OnStartLoadScene.Subscribe(_ =>
            {
                // The integer Random.Range excludes its upper bound, so any index from 0 to
                // Count-1 can be picked. When Download/ is empty, Count is 0 and the index access
                // throws.
                var tipsName = _tipsNames[UnityEngine.Random.Range(0, _tipsNames.Count)];
                Debug.Log("Dipslay Tips name " + tipsName);
                // The tip is loaded again from Resources by name rather than taken from
                // tipsSprites.
                loadingTipsImage.sprite = Resources.Load<Sprite>("Download/" + tipsName);
            });

            //ローディング画面時AssetDownloadを読んで管理する
            AssetBundleManager.OnSceneAssetBundleLoadProgress.Subscribe(arg =>
            {
                // A null event, or progress display turned off, empties the label and collapses
                // the bar to zero width.
                if (arg == null || !showLoadingProgress)
                {
                    loadingFileNameText.text = String.Empty;
                    loadingProgressImage.transform.localScale = new Vector3(0, 1, 1);
                    return;
                }

                float progress = arg.GetBytesProgress();
                // Each event moves the bar 20% of the way toward the real progress; for example,
                // from 0.5 toward 1.0 gives 0.6, which smooths out jumps.
                progress = Mathf.Lerp(loadingProgressImage.transform.localScale.x, progress, 0.2f);
                // Shows only the file name and the counts; for example, path a/b/x.bundle with 3
                // of 10 done gives x.bundle(3/10).
                loadingFileNameText.text = String.Format("{0}({1}/{2})",
                    System.IO.Path.GetFileName(arg.file),
                    arg.doneFileCount,
                    arg.totalFileCount
                    );

                loadingProgressImage.transform.localScale = new Vector3(progress, 1, 1);
            });
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                // The same exclusive upper bound applies, so any sprite index can be picked, and
                // an empty array throws.
                var rand = UnityEngine.Random.Range(0, tipsSprites.Length);
                loadingTipsImage.sprite = tipsSprites[rand];
            }

            //回転速度は加減できるように
            loadingIconImage.transform.Rotate(Vector3.forward * Time.deltaTime * rotateSpeed);
        }
    }
}
