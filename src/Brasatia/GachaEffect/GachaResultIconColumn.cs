/*
 * Sets up one icon column in the gacha result list. SetData first deactivates all badges and
 * effects, then switches on what the data calls for. A new result gets the new badge and the
 * new_effect timeline track. A repeated character gets a stepup badge and track, and equipment
 * gets an icon with a long-press detail popup. The PlayableDirector it plays must sit on the same
 * GameObject.
 */
namespace Brasatia.GachaEffect
{
    using CalbeTia;
    using CalbeTia.Manager;
    using Brasatia.Common;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Playables;
    using UnityEngine.UI;
    using UnityEngine.Video;
    using Partner;
    public class GachaResultIconColumn : MonoBehaviour
    {
        [SerializeField]
        GameObject _hotokeIcon = default;
        [SerializeField]
        GameObject _jintsuIcon = default;

        [SerializeField]
        GameObject _isNewText = default;
        [SerializeField]
        GameObject _isSyntheticText = default;

        [SerializeField]
        GameObject _newParticle = default;  // new
        [SerializeField]
        GameObject _stepupEffect = default;
        [SerializeField]
        GameObject _newEffect = default;    // new_

        [SerializeField]
        Image _typeImage = default;

        PlayableDirector _director;

        /// <summary>
        /// Looked up on every read, so the icon GameObject must carry a HotokeIcon component.
        /// </summary>
        public HotokeIcon hotokeIcon => _hotokeIcon.GetComponent<HotokeIcon>();
        public EquipIcon jintsuIcon => _jintsuIcon.GetComponent<EquipIcon>();

        public void SetData(GachaEffectData data, EquipDetailPopUp popup)
        {
            var newEffect = _newEffect.GetComponent<Image>();
            var stepupEffect = _stepupEffect.GetComponent<Image>();
            newEffect.sprite = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.GACHA_EFFECT_IMAGE, "new_icon_base");
            stepupEffect.sprite = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.GACHA_EFFECT_IMAGE, "stepup_icon_base");
            // Resetting every badge and effect first means only the flags that match this data end
            // up active, even if the column was set up before.
            _hotokeIcon.SetActive(false);
            _jintsuIcon.SetActive(false);
            _isNewText.SetActive(false);
            _newParticle.SetActive(false);
            _newEffect.SetActive(false);
            _stepupEffect.SetActive(false);
            _isSyntheticText.SetActive(false);
            
            if (data.isNew)
            {
                var newText = _isNewText.GetComponent<Image>();
                newText.sprite = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.GACHA_EFFECT_IMAGE, "new_icon01");
                _isNewText.SetActive(true);
                _newParticle.SetActive(true);
                _newEffect.SetActive(true);
                _director = GetComponent<PlayableDirector>();
                _director.playableAsset = AssetBundleManager.LoadAsset<PlayableAsset>(AssetbundleID.GACHA_EFFECT, "10gacha_resultTimeline");
                _director.SetPlayTracks("new_effect");
                _director.Play();
            }

            // Any type other than CHARACTER, equipment included, takes the else branch and loads
            // data.equip.
            if (data.objectType == ObjectType.CHARACTER)
            {
                _typeImage.sprite = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.GACHA_EFFECT_IMAGE, "hotoke_p2");
                _hotokeIcon.SetActive(true);
                hotokeIcon.Load((Brasatia.Common.Master.HotokeMaster)data.master, true);
                // A character result that is not new gets the stepup badge and the stepup_effect
                // track. So a new character shows only the new effects, and a repeat shows only
                // the stepup ones.
                if (!data.isNew)
                {
                    var synthesisText = _isSyntheticText.GetComponent<Image>();
                    synthesisText.sprite = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.GACHA_EFFECT_IMAGE, "stepup_icon02");
                    _isSyntheticText.SetActive(true);

                    _stepupEffect.SetActive(true);
                    _director = GetComponent<PlayableDirector>();
                    _director.playableAsset = AssetBundleManager.LoadAsset<PlayableAsset>(AssetbundleID.GACHA_EFFECT, "10gacha_resultTimeline");
                    _director.SetPlayTracks("stepup_effect");
                    _director.Play();
                }
            }
            else
            {
                _typeImage.sprite = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.GACHA_EFFECT_IMAGE, "jintsu_p");
                _jintsuIcon.SetActive(true);
                jintsuIcon.Load(data.equip);
                jintsuIcon.SetRarityFrame(data.userEquip, Partner.SIZE.M);
                jintsuIcon.SetRarityIcon(data.userEquip, Partner.SIZE.M);
                jintsuIcon.gameObject.AddComponent<UILongPress>();
                // On long press, a fresh copy of popup is created and given a one-item list. The
                // single EquipData is built from the equip master at level 1, with the master's
                // atk and def and no equipping character. data.equipId must match an equip master
                // entry, because that entry's fields are read.
                jintsuIcon.gameObject.GetComponent<UILongPress>().OnLongPress = () =>
                {
                    var equipDetail = Instantiate(popup);
                    equipDetail.selectIndex = 0;
                    HeaderManager.SetFrontUI(equipDetail.gameObject);
                    var equipMaster = (MasterDataManager.Data.Equip.Find(a => a.equip_id == data.equipId));
                    var equipData = new EquipData(new Brasatia.Protocol.DataFormat.UserData.UserEquip { equip_id = data.equipId, atk = equipMaster.atk, def = equipMaster.def, level = 1 });
                    equipData.EquippedHotokeId = 0;
                    equipDetail.list = new List<EquipData>() { equipData };
                    equipDetail.Initialize();
                    // The protect toggles and the awake tab are hidden after Initialize for this
                    // preview.
                    equipDetail.protectedOff.gameObject.SetActive(false);
                    equipDetail.protectedOn.gameObject.SetActive(false);
                    equipDetail.content.awakeTabGroup.SetActive(false);
                };
                // The rarity frame and image are shown and the level image is hidden for the
                // result icon.
                jintsuIcon.rarityFlame.gameObject.SetActive(true);
                jintsuIcon.rarityImage.gameObject.SetActive(true);
                jintsuIcon.levelImage.gameObject.SetActive(false);
            }
        }
    }
}
