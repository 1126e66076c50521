/*
 * Shows the current main partner, the optional sub partner and the favorite equipment on the
 * partner settings panel. PartnerCheck reads the IDs from GameData, downloads the character
 * bundles it needs and loads the portraits. It then shows or hides the sub slot and its remove
 * button, and rebuilds the equipment icon from EquipData.IsFavoriteEquipData. It is rerun after
 * each removal, so the panel is rebuilt from current state rather than patched.
 */
using DG.Tweening;
using DG.Tweening.Core;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Brasatia.Common;
using CalbeTia.Manager;
using CalbeTia;
using UnityEngine.UI;
using CalbeTia.Object;
using CalbeTia.Sound;
using UnityEngine.Assertions;
using UnityEngine.UI.Extensions;
using URandom = UnityEngine.Random;
using Brasatia;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol;

namespace Brasatia.Partner
{


    public class PartnerSettingView : MonoBehaviour
    {

        public HotokePortraitImage MainPartnerImage;

        public HotokePortraitImage SubPartnerImage;


        public Transform equipImageHolder;

        public Button SubPartnerRemoveButton;

        public Button JintsuRemoveButton;

        public void Initialize()
        {
            // Both portraits use the small image size, set before the first load.
            MainPartnerImage.size = AssetBundleLoadImage.Size.small;
            SubPartnerImage.size = AssetBundleLoadImage.Size.small;
            StartCoroutine(PartnerCheck());
        }


        public IEnumerator PartnerCheck()
        {

            MainPartnerImage.Id = SingletonObject<GameData>.Instance.responseHomeFirst.user.partner_id;
            SubPartnerImage.Id = SingletonObject<GameData>.Instance.responseHomeFirst.user.sub_partner_id;

            string[] assetList = new[]
            {
                AssetbundleID.CHARACTER_COMMON(MainPartnerImage.Id),
            };
            // A sub ID of 0 means no sub partner, so only the main partner's bundle is downloaded.
            if (SubPartnerImage.Id != 0)
            {
                assetList = assetList.Concat(
                    new[]
                    {
                        AssetbundleID.CHARACTER_COMMON(SubPartnerImage.Id)
                     }).ToArray();
            }
            // The portrait loads wait for this download, so the images come from bundles already
            // present.
            yield return AssetBundleManager.DownloadAssetBundles(assetList);


            MainPartnerImage.Load();

            if (SubPartnerImage.Id != 0)
            {
                // The sub portrait's parent is toggled, so the whole slot appears or disappears
                // together.
                SubPartnerImage.transform.parent.gameObject.SetActive(true);
                SubPartnerImage.Load();
                SubPartnerRemoveButton.gameObject.SetActive(true);
            }
            else
            {
                SubPartnerImage.transform.parent.gameObject.SetActive(false);
                SubPartnerRemoveButton.gameObject.SetActive(false);
            }

            // Previous equipment icons are removed before one is rebuilt from current data.
            foreach (Transform tf in equipImageHolder)
            {
                DestroyImmediate(tf.gameObject);
            }


            var equipData = EquipData.IsFavoriteEquipData;
            if (equipData != null)
            {
                var Prefab = AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.COMMON_PREFAB, "EquipIconPrefab");
                var equipIcon = Instantiate(Prefab, equipImageHolder).GetComponent<EquipIcon>();
                // The icon's Button component is removed, so the icon here is for display only.
                Destroy(equipIcon.transform.GetComponent<Button>());
                equipIcon.Load(equipData);
                equipIcon.SetRarityIcon(equipData.data, SIZE.M);
                equipIcon.SetRarityFrame(equipData.data, SIZE.M);
                equipIcon.SimpleIconView();
            }

            // The remove button is shown only while favorite equipment exists.
            JintsuRemoveButton.gameObject.SetActive(equipData != null);
        }


    }


}
