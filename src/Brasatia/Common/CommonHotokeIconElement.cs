/*
 * Displays one HotokeData as a list element around a HotokeIcon that Initialize instantiates from
 * the shared prefab into hotokeIconHolder. SetData, Select, GrayOut and Clear all work on that
 * instance. SetData loads the icon, shows its frame and rarity images and clears gray-out. GrayOut
 * pairs the icon's gray overlay with disabling the Button on this element.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Common
{
    public class CommonHotokeIconElement : Element<HotokeData>
    {
        /// <summary>
        /// 火種アイコン生成先
        /// </summary>
        public GameObject hotokeIconHolder;

        /// <summary>
        /// 火種アイコン
        /// </summary>
        public HotokeIcon hotokeIconImage;

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            this.hotokeIconImage = GameObject.Instantiate(CalbeTia.AssetBundleManager.LoadAsset<GameObject>(CalbeTia.AssetbundleID.COMMON_PREFAB, "HotokeIconPrefab"), hotokeIconHolder.transform)
                .GetComponent<HotokeIcon>();
        }

        /// <summary>
        /// クリア
        /// </summary>
        public override void Clear()
        {
            this.Data = null;
            this.hotokeIconImage.Clear();
        }

        /// <summary>
        /// セットデータ
        /// </summary>
        /// <param name="data"></param>
        public override void SetData(HotokeData data)
        {
            this.Data = data;
            this.hotokeIconImage.Load(data);
            hotokeIconImage.frameImage.gameObject.SetActive(true);
            hotokeIconImage.rarityImage.gameObject.SetActive(true);
            // Clears gray-out each time so reused elements start enabled; GrayOut(true) must
            // follow SetData to keep one disabled.
            GrayOut(false);
        }

        public override void Select(bool val)
        {
            base.Select(val);
            hotokeIconImage.selectFrameImage.gameObject.SetActive(val);
        }

        /// <summary>
        /// グレーアウト
        /// </summary>
        /// <param name="val"></param>
        public void GrayOut(bool val)
        {
            hotokeIconImage.grayOut.gameObject.SetActive(val);
            GetComponent<Button>().interactable = !val;
        }
    }
}
