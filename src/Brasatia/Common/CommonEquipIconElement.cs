/*
 * Displays one EquipData as a list element through an EquipIcon instance. Initialize instantiates
 * the shared icon prefab under equipIconHolder and removes that icon's own Button. That leaves the
 * Button on this element's GameObject, which GrayOut enables and disables. SetData loads the icon,
 * shows the rarity frame and icon at size M and the protected and equipped marks, then clears
 * gray-out.
 */
using Brasatia.Partner;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Common
{
    /// <summary>
    /// コモン装備勇者１件分の実装
    /// </summary>
    public class CommonEquipIconElement : Element<EquipData>
    {
        // 勇者アイコン生成先
        public GameObject equipIconHolder;

        // 勇者アイコン
        public EquipIcon equipIconImage;

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            equipIconImage = GameObject.Instantiate(CalbeTia.AssetBundleManager.LoadAsset<GameObject>(CalbeTia.AssetbundleID.COMMON_PREFAB, "EquipIconPrefab"), equipIconHolder.transform)
                .GetComponent<EquipIcon>();
            GameObject.Destroy(equipIconImage.transform.GetComponent<Button>());
        }

        /// <summary>
        /// クリア
        /// </summary>
        public override void Clear()
        {
            this.Data = null;
            equipIconImage.Clear();
        }

        /// <summary>
        /// セットフレーム
        /// </summary>
        /// <param name="data"></param>
        public override void SetData(EquipData data)
        {
            this.Data = data;
            equipIconImage.Load(data);
            equipIconImage.rarityFlame.gameObject.SetActive(true);
            equipIconImage.rarityImage.gameObject.SetActive(true);
            equipIconImage.SetRarityFrame(data.data, SIZE.M);
            equipIconImage.SetRarityIcon(data.data, SIZE.M);
            // IsProtected and IsEquipped are ints: only 1 shows the mark, so 0 or any other value
            // hides it.
            equipIconImage.protectedMark.gameObject.SetActive(data.IsProtected == 1);
            equipIconImage.SetEquipped(data.IsEquipped == 1);
            equipIconImage.SetSpecialEffect();
            // Every SetData clears gray-out, so a reused element starts enabled; callers that want
            // it grayed must call GrayOut(true) afterwards.
            GrayOut(false);
        }
        public override void Select(bool val)
        {
            base.Select(val);
            equipIconImage.selectedFrame.gameObject.SetActive(val);
        }

        /// <summary>
        /// グレーアウト
        /// </summary>
        /// <param name="val"></param>
        public void GrayOut(bool val)
        {
            equipIconImage.grayout.SetActive(val);
            GetComponent<Button>().interactable = !val;
        }

        /// <summary>
        /// スペシャル効果の表示制御
        /// </summary>
        /// <param name="showFlg"></param>
        public void ShowSpecialEffect(bool showFlg)
        {
            equipIconImage.ShowSpecialEffect(showFlg);
        }
    }
}
