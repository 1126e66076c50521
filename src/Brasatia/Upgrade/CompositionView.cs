/*
 * Drives the equipment upgrade screen: one target item is shown beside two material pickers
 * (duplicate equipment or bills), and each change in selection recomputes a preview of level,
 * attack, defence, awakening skill and currency cost. Initialize wires the tab, both lists and the
 * buttons; SetTargetEquip loads the target and the current bill-1 quantity into the UI; Show opens
 * the equipment tab. Confirming opens a popup, sends the grow request through the model, plays a
 * rank-up timeline, then reloads the target and refreshes the preview.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalbeTia;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Helper;
using Brasatia.Partner;
using Brasatia.Protocol.DataFormat.UserData;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Playables;
using CalbeTia.Manager;
using CalbeTia.Object;
using System.Linq;

namespace Brasatia.Upgrade
{
    public class CompositionView : MonoBehaviour
    {
        /// <summary>
        /// Tab indices; every check compares only against EQUIP_MATERIAL_VIEW, so any other index
        /// selects the bill list.
        /// </summary>
        const int BILL_MATERIAL_VIEW = 1;
        const int EQUIP_MATERIAL_VIEW = 0;

        [SerializeField]
        AwakeSkill awakeSkill;

        public Brasatia.Common.CommonEquipIconElement commonEquipIconElementPref;
        public CompositionConfrimPopup compositionComfrimPopupPref;
        public TabController tab;
        public UpgradeModel model;

        public UpgradeEquipMaterialList equipMaterialListView;
        public UpgradeBillMaterialList billMaterialList;

        public GameObject pickUpSkillPink;
        public GameObject pickUpSkillWhite;
        public GameObject awakingMark;
        public Text equipName;
        public Text lv;
        public Text afterLv;
        public Text atk;
        public Text def;
        public Text afterDef;
        public Text afterAtk;
        public Text hotokeName;
        public Text skillDescription;
        public Text skillCost;
        public Text skillTurn;
        public Text afterSkillCost;
        public Text afterSkillTurn;
        public Text afterSkillDescription;

        public Text useCurrency;
        public Text currenCurrency;
        public Text resultCurrency;

        public Button returnButton;
        public Button compositionButton;
        public Button allReleaseButton;
        public EquipIcon equipIcon;

        public EquipIcon equipIconPref;
        public GameObject equipIconHolder;

        public GameObject equipRankUpPref;
        /// <summary>
        /// Created lazily by SetEquipRankUp and destroyed when its timeline finishes, so each
        /// composition builds a fresh instance.
        /// </summary>
        PlayableDirector equipRankUp;

        List<EquipData> materialList;

        public EquipData Target
        {
            get;
            private set;
        }

        public UniRx.Subject<int> OnClose
        {
            get;
            private set;
        }

        /// <summary>
        /// Captured before the grow request is sent, so it reflects the target's level before the
        /// upgrade and picks the two-still "rank_max" timeline over "rank_up" for rarity 4 and
        /// above.
        /// </summary>
        bool isMaxAnimation;

        /// <summary>
        /// Must run before SetTargetEquip or Show, because it creates OnClose and the equipIcon
        /// instance that SetTargetEquip loads into.
        /// </summary>
        public void Initialize()
        {
            OnClose = new UniRx.Subject<int>();

            equipIcon = Instantiate(equipIconPref, equipIconHolder.transform);

            //装備or秘伝書
            tab.Initialize();
            // Each tab change swaps the visible list and recomputes the preview for that list's
            // selection.
            tab.OnTabSelect.Subscribe(idx => { ChangeView(idx); }).AddTo(this);

            // 装備の初期化
            equipMaterialListView.Initialize();
            // Either list's selection change funnels into UpdateCompositionStatus, which reads
            // only the list matching the current tab.
            equipMaterialListView.OnSelect.Subscribe(_ => UpdateCompositionStatus()).AddTo(this);

            // 秘伝書の初期化
            billMaterialList.Initialize();
            billMaterialList.OnSelect.Subscribe(_ => UpdateCompositionStatus()).AddTo(this);

            // Both buttons start disabled; UpdateCompositionStatus enables them once something is
            // selected.
            compositionButton.interactable = false;
            compositionButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            compositionButton.OnClickAsObservable()
                .Subscribe(_ => { UpgradeConfrim(); })
                .AddTo(this);

            allReleaseButton.interactable = false;
            allReleaseButton.OnClickAsObservable()
                .Subscribe(_ =>
                {
                    // Clears only the selection of the list on the current tab; the other list
                    // keeps its picks.
                    if (tab.CurrentSelectIndex == EQUIP_MATERIAL_VIEW)
                    {
                        equipMaterialListView.RefleshSelectElement();
                    }
                    else
                    {
                        billMaterialList.RefleshSelectElement();
                    }
                    UpdateCompositionStatus();
                })
                .AddTo(this);
            allReleaseButton.SetPlaySE(SeId.ID_00002_CANCEL);

            // 戻る
            returnButton.OnClickAsObservable()
                .Subscribe(_ => { OnClose.OnNext(0); })
                .AddTo(this);

            returnButton.SetPlaySE(SeId.ID_00002_CANCEL);
        }

        /// <summary>
        /// Hands the shared model and the current Target to the list being shown before refreshing,
        /// so SetTargetEquip on this view must already have run or the list gets a null target.
        /// </summary>
        void ChangeView(int idx)
        {

            if (idx == EQUIP_MATERIAL_VIEW)
            {
                billMaterialList.gameObject.SetActive(false);
                equipMaterialListView.gameObject.SetActive(true);

                equipMaterialListView.model = model;
                equipMaterialListView.SetTargetEquip(Target);
            }
            else
            {
                billMaterialList.gameObject.SetActive(true);
                equipMaterialListView.gameObject.SetActive(false);

                billMaterialList.model = model;
                billMaterialList.SetTargetEquip(Target);
            }

            UpdateCompositionStatus();
        }

        public void Show()
        {
            // Always opens on the equipment material tab.
            ChangeView(EQUIP_MATERIAL_VIEW);
        }

        /// <summary>
        /// Also caches the current bill-1 quantity in currenCurrency, which later code parses back
        /// with int.Parse, so this must run before UpdateCompositionStatus.
        /// </summary>
        public void SetTargetEquip(EquipData data)
        {
            Target = data;

            // Candidate materials are other copies of the same EquipID; the SerialID test keeps
            // the target itself out.
            materialList = model
                .GetAllEquipList()
                .Where(each => each.SerialID != Target.SerialID && each.EquipID == data.EquipID)
                .ToList();


            equipIcon.Load(Target);
            equipIcon.rarityImage.gameObject.SetActive(true);
            equipIcon.rarityFlame.gameObject.SetActive(true);
            equipIcon.SetRarityFrame(Target.data);
            equipIcon.SetRarityIcon(Target.data);

            lv.text = Target.Level + "/" + Target.MaxLevel;
            // The "after" fields stay blank until a material is selected.
            afterLv.text = string.Empty;
            atk.text = Target.Atk.ToString();
            afterAtk.text = string.Empty;
            def.text = Target.Def.ToString();
            afterDef.text = string.Empty;
            equipName.text = Target.EquipName;

            // A target with no matching Hotoke entry shows an empty name.
            var hotoke = MasterDataManager.Data.Hotoke.FirstOrDefault(a => a.hotoke_id == Target.JintsuHotokeID);
            if (hotoke != null)
            {
                hotokeName.text = hotoke.name;
            }
            else
            {
                hotokeName.text = string.Empty;
            }

            skillDescription.text = Target.GetSkillData().Description;
            skillCost.text = Target.Cost + "ターン";
            // A negative Turn is shown as the permanent label instead of a turn count.
            skillTurn.text = Target.Turn < 0 ? "永続" : Target.Turn + "ターン";
            awakeSkill.root.SetActive(false);
            awakingMark.SetActive(false);
            pickUpSkillWhite.SetActive(true);
            pickUpSkillPink.SetActive(false);

            // Falls back to "0" when the player holds no bill with id 1, keeping the later
            // int.Parse valid.
            if (GameData.Instance.bill.Any(each => each.bill_id == 1))
            {
                currenCurrency.text = GameData.Instance.bill.Find(each => each.bill_id == 1).quantity.ToString();
            }
            else
            {
                currenCurrency.text = "0";
            }
        }

        /// <summary>
        /// True when the selected materials would take the target exactly to its max level, which
        /// also holds once the level is capped.
        /// </summary>
        bool IsRequirementAwakeLevel()
        {
            return GetCurrentResultLevel() == Target.MaxLevel;
        }

        EquipRarityMaster GetRarityMaster()
        {
            return MasterDataManager.Data.EquipRarity.Find(each => each.rarity == Target.Rarity);
        }

        /// <summary>
        /// Rebuilds the whole preview from the current tab's selection; every selection change and
        /// each finished composition funnels here.
        /// </summary>
        void UpdateCompositionStatus()
        {
            allReleaseButton.interactable = GetSelectMaterialNum() > 0;
            compositionButton.interactable = IsCompositionInteractable();

            var resultLevel = GetCurrentResultLevel();
            // The denominator comes from the rarity master's max_level, not from Target.MaxLevel.
            afterLv.text = "<color=#FF4477>" + resultLevel + "</color>/" + MasterDataManager.Data.EquipRarity.Find(each => each.rarity == Target.Rarity).max_level;

            //  攻撃力
            float baseMagnification = Mathf.Pow(resultLevel, 2);
            // Stat preview is base + (level²)^(1000 / rarity coefficient) × (equip coefficient /
            // 1000), multiplied by the awake coefficient / 1000 at max level. Example: level 2,
            // rarity atk_coefficient 2000 gives 4^0.5 = 2; equip coefficient 1500 gives 2 × 1.5 =
            // 3; base atk 100 gives 103; with awake_atk_coefficient 1200 that becomes floor(123.6)
            // = 123.
            float addMagnification = 1 / (this.GetRarityMaster().atk_coefficient / 1000f);
            float penalty = Target.GetMasterData().atk_coefficient / 1000f;

            if (IsRequirementAwakeLevel())
            {
                afterAtk.text = Mathf.FloorToInt((Target.GetMasterData().atk + Mathf.Pow(baseMagnification, addMagnification) * penalty) * (GetRarityMaster().awake_atk_coefficient / 1000f)).ToString();
            }
            else
            {
                afterAtk.text = Mathf.FloorToInt(Target.GetMasterData().atk + Mathf.Pow(baseMagnification, addMagnification) * penalty).ToString();
            }

            // 防御力
            baseMagnification = Mathf.Pow(resultLevel, 2);
            addMagnification = 1 / (this.GetRarityMaster().def_coefficient / 1000f);
            penalty = Target.GetMasterData().def_coefficient / 1000f;

            if (IsRequirementAwakeLevel())
            {
                afterDef.text = Mathf.FloorToInt((Target.GetMasterData().def + Mathf.Pow(baseMagnification, addMagnification) * penalty) * (GetRarityMaster().awake_def_coefficient / 1000f)).ToString();
            }
            else
            {
                afterDef.text = Mathf.FloorToInt(Target.GetMasterData().def + Mathf.Pow(baseMagnification, addMagnification) * penalty).ToString();
            }

            // The awakening mark, pink pickup and awake skill panel appear only when the result
            // level reaches max and at least one material is picked.
            if (IsRequirementAwakeLevel())
            {
                if (GetSelectMaterialNum() > 0)
                {
                    awakingMark.SetActive(true);
                    pickUpSkillWhite.SetActive(false);
                    pickUpSkillPink.SetActive(true);

                    var awakeSkillMaster = MasterDataManager.Data.Skill.Find(each => each.skill_id == Target.GetMasterData().awake_skill_id);
                    var awakeSkillEffectMaster = MasterDataManager.Data.SkillEffect.Find(each => each.skill_id == Target.GetMasterData().awake_skill_id);


                    awakeSkill.root.SetActive(true);
                    awakeSkill.skillDescription.text = awakeSkillMaster.description;
                    awakeSkill.skillCost.text = awakeSkillMaster.cost + "ターン";
                    // For the awake skill, a turn of 0 is what shows the permanent label.
                    awakeSkill.skillTurn.text = awakeSkillEffectMaster.turn == 0 ? "永続" : awakeSkillEffectMaster.turn + "ターン";
                }
            }
            else
            {
                awakingMark.SetActive(false);
                pickUpSkillWhite.SetActive(true);
                pickUpSkillPink.SetActive(false);
                awakeSkill.root.SetActive(false);
            }

            // 未選択時は結果をなくす
            if (GetSelectMaterialNum() == 0)
            {
                afterLv.text = string.Empty;
                afterAtk.text = string.Empty;
                afterDef.text = string.Empty;
            }

            var quanityCurrency = GetQuanityCurrency();
            // result can go negative; resultCurrency then shows the negative balance and
            // useCurrency shows the shortage message in place of the cost.
            var result = int.Parse(currenCurrency.text) - quanityCurrency;

            useCurrency.text = result >= 0 ? quanityCurrency.ToString() : "縁銭が足りず合通することができません";
            resultCurrency.text = result.ToString();
        }

        /// <summary>
        /// Capped at MaxLevel. Example: level 8, max 10, five materials selected gives min(13, 10)
        /// = 10.
        /// </summary>
        int GetCurrentResultLevel()
        {
            return Mathf.Min(Target.Level + GetSelectMaterialNum(), Target.MaxLevel);
        }

        /// <summary>
        /// 使用する縁銭額を取得
        /// </summary>
        int GetQuanityCurrency()
        {
            // Unlike GetCurrentResultLevel this sum is not capped at MaxLevel, so every selected
            // material adds a level's cost.
            var resultLevel = Target.Level + GetSelectMaterialNum();
            var totalMonry = 0;
            var _data = MasterDataManager.Data.EquipRarity.Find(each => each.rarity == Target.Rarity);

            // Cost of a level is that level times glow_money. Example: level 3, two materials,
            // glow_money 100 gives 4×100 + 5×100 = 900.
            for (int i = Target.Level + 1; i <= resultLevel; i++)
            {
                totalMonry += i * _data.glow_money;
            }

            return totalMonry;
        }

        /// <summary>
        /// 選択中の素材数を取得
        /// </summary>
        int GetSelectMaterialNum()
        {
            // Counts only the list on the current tab.
            return tab.CurrentSelectIndex == EQUIP_MATERIAL_VIEW ? equipMaterialListView.SelectEquipSerialIDList.Count() : billMaterialList.SelectBillList.Count();
        }

        bool IsCompositionInteractable()
        {
            // Needs at least one material and enough held currency to cover the cost.
            return GetSelectMaterialNum() > 0 && (int.Parse(currenCurrency.text) >= GetQuanityCurrency());
        }

        void UpgradeConfrim()
        {
            // Builds the confirm popup in front of the UI and fills it with the cached currency
            // texts and one icon per selected material.
            var popup = Instantiate(compositionComfrimPopupPref);

            popup.Initialize();
            popup.currentCurrency.text = currenCurrency.text;
            popup.resultCurrency.text = resultCurrency.text;

            HeaderManager.SetFrontUI(popup.gameObject);

            // Zero offsets stretch the popup's RectTransform to its parent's anchors.
            popup.gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            popup.gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

            if (tab.CurrentSelectIndex == EQUIP_MATERIAL_VIEW)
            {
                foreach (var each in equipMaterialListView.SelectEquipList)
                {
                    var element = Instantiate(commonEquipIconElementPref, popup.materialIconHolder.transform);

                    element.Initialize();
                    element.SetData(each);
                }
            }
            else
            {
                for (int i = 0; i < billMaterialList.SelectBillList.Count; i++)
                {
                    Debug.Log("billリスト : " + billMaterialList.SelectBillList[i]);
                    var element = Instantiate(billMaterialList.elmentPref, popup.materialIconHolder.transform);

                    element.Initialize();
                    element.SetData(billMaterialList.SelectBillList[i]);
                }
            }


            // Only a CONFIRM result starts the composition; the subscription is tied to the
            // popup's GameObject, so it is disposed along with the popup.
            popup.OnResult
                .Where(result => result == CommonPopup.Result.CONFIRM)
                .Subscribe(_ => { CompositionComfrim(); }).AddTo(popup.gameObject);
        }

        /// <summary>
        /// Sends the request for the current tab; the callback waits for the rank-up animation,
        /// then reloads Target from the model, re-targets the list, updates the header and
        /// recomputes the preview.
        /// </summary>
        void CompositionComfrim()
        {
            isMaxAnimation = model.GetEquipData(Target.SerialID).Level == 1;

            if (tab.CurrentSelectIndex == EQUIP_MATERIAL_VIEW)
            {
                model.SendProtocolEquipEquipgrow(Target.SerialID, equipMaterialListView.SelectEquipSerialIDList.ToArray(),
                    () =>
                    {
                        SetEquipData(() =>
                        {
                            SetTargetEquip(model.GetEquipData(Target.SerialID));
                            equipMaterialListView.SetTargetEquip(Target);
                            HeaderManager.controller.UpdateHeader();
                            UpdateCompositionStatus();
                        });
                    });
            }
            else
            {
                model.SendProtocolBillGlow(Target.SerialID, billMaterialList.GetSelectBill,
                () =>
                {
                    SetEquipData(() =>
                    {
                        SetTargetEquip(model.GetEquipData(Target.SerialID));
                        billMaterialList.SetTargetEquip(Target);
                        HeaderManager.controller.UpdateHeader();
                        UpdateCompositionStatus();
                    });
                });
            }
        }

        void SetEquipData(Action onFinishedAction)
        {
            // Reads the updated data from the model, so rarity and awakening passed to the
            // animation are the values after the grow response.
            EquipData data = model.GetEquipData(Target.SerialID);
            StartCoroutine(PlayerEquipRankUpAnimation(data.Rarity, (data.IsAwakening == 1), onFinishedAction));
        }

        /// <summary>
        /// Picks a timeline track by rarity: rarity 3 or below uses the plain or "_max" track with
        /// no downloads, while rarity 4 and above downloads the needed still asset bundles and puts
        /// sprites into the timeline's still_A, still_B and still_Max children before playing.
        /// </summary>
        IEnumerator PlayerEquipRankUpAnimation(int rarity, bool isAwake, Action finishedAction)
        {
            SetEquipRankUp();

            var rank = string.Empty;

            if (rarity <= 3)
            {
                rank = "rank_rare3";

                if (isAwake)
                {
                    rank = "rank_rare3_max";
                }
            }
            else if (rarity >= 4)
            {

                var hotoke_id = Target.JintsuHotokeID;
                var equip_id = Target.EquipID;
                var awake_equip_id = EquipData.GetEquipImageId(Target.EquipID, true);

                string[] assetbundleNames;
                // The max variant needs the normal and the awakened still; the rank-up variant
                // needs only the awakened one.
                if (isMaxAnimation)
                {
                    rank = "rank_max";
                    assetbundleNames = new string[2]
                    {
                                    Jintsu.GetStillAssetBundleID(hotoke_id, equip_id, (EquipRarity)rarity),
                                    Jintsu.GetStillAssetBundleID(hotoke_id, awake_equip_id, (EquipRarity)rarity)
                    };
                }
                else
                {
                    rank = "rank_up";
                    assetbundleNames = new string[1]
                    {
                        Jintsu.GetStillAssetBundleID(hotoke_id, awake_equip_id, (EquipRarity)rarity)
                    };
                }

                // The coroutine pauses here until the bundles are downloaded, so the sprites below
                // can be loaded from them.
                yield return AssetBundleManager.DownloadAssetBundles(assetbundleNames);

                if (isMaxAnimation)
                {
                    equipRankUp.transform.Find("still_A").GetComponent<SpriteRenderer>().sprite = Jintsu.GetJintsuStillOrIconOrigin(hotoke_id, equip_id, (EquipRarity)rarity);
                    equipRankUp.transform.Find("still_B").GetComponent<SpriteRenderer>().sprite = Jintsu.GetJintsuStillOrIconOrigin(hotoke_id, equip_id, (EquipRarity)rarity);
                    equipRankUp.transform.Find("still_Max").GetComponent<SpriteRenderer>().sprite = Jintsu.GetJintsuStillOrIconOrigin(hotoke_id, awake_equip_id, (EquipRarity)rarity);
                }
                else
                {
                    equipRankUp.transform.Find("still_A").GetComponent<SpriteRenderer>().sprite = Jintsu.GetJintsuStillOrIconOrigin(hotoke_id, awake_equip_id, (EquipRarity)rarity);
                    equipRankUp.transform.Find("still_B").GetComponent<SpriteRenderer>().sprite = Jintsu.GetJintsuStillOrIconOrigin(hotoke_id, awake_equip_id, (EquipRarity)rarity);
                    equipRankUp.transform.Find("still_Max").GetComponent<SpriteRenderer>().sprite = Jintsu.GetJintsuStillOrIconOrigin(hotoke_id, awake_equip_id, (EquipRarity)rarity);
                }

                // For rarity 4 and above, finishedAction is also started on a coroutine that fires
                // it 15 frames from now.
                StartCoroutine(FinishedAction(finishedAction, 15));
            }

            equipRankUp.SetPlayTracks(rank);
            equipRankUp.gameObject.SetActive(true);
            // When the timeline completes, the instance is destroyed and finishedAction is
            // invoked.
            yield return equipRankUp.Play(delegate
            {
                // After this, Unity's overloaded == reports equipRankUp as null, so SetEquipRankUp
                // creates a new instance next time.
                DestroyImmediate(equipRankUp.gameObject);
                if (finishedAction != null)
                {
                    finishedAction();
                }
            });
        }

        /// <summary>
        /// Nulling the local after invoking only affects this coroutine's copy.
        /// </summary>
        IEnumerator FinishedAction(Action finishedAction, int frame)
        {
            yield return WaitForFrame(frame);

            if (finishedAction != null)
            {
                finishedAction();
                finishedAction = null;
            }
        }

        /// <summary>
        /// Creates the timeline once per play, scales it up by 100, raises the sorting order of the
        /// sprites on its direct children and on the children of JintsuBall01 and JintsuBall02 by
        /// 92, and leaves it inactive until PlayerEquipRankUpAnimation activates it.
        /// </summary>
        void SetEquipRankUp()
        {
            if (equipRankUp == null)
            {
                equipRankUp = UnityEngine.Object.Instantiate(equipRankUpPref).GetComponent<PlayableDirector>();

                HeaderManager.SetFrontUI(equipRankUp.gameObject);

                equipRankUp.gameObject.transform.localScale = equipRankUp.gameObject.transform.localScale * 100;

                foreach (Transform each in equipRankUp.transform)
                {
                    var spriteRenderer = each.GetComponent<SpriteRenderer>();

                    if (spriteRenderer != null)
                    {
                        spriteRenderer.sortingOrder += 92;
                    }
                }

                foreach (Transform each in equipRankUp.transform.Find("JintsuBall01").transform)
                {
                    var spriteRenderer = each.GetComponent<SpriteRenderer>();

                    if (spriteRenderer != null)
                    {
                        spriteRenderer.sortingOrder += 92;
                    }
                }

                foreach (Transform each in equipRankUp.transform.Find("JintsuBall02").transform)
                {
                    var spriteRenderer = each.GetComponent<SpriteRenderer>();

                    if (spriteRenderer != null)
                    {
                        spriteRenderer.sortingOrder += 92;
                    }
                }

                equipRankUp.gameObject.SetActive(false);
            }
        }

        IEnumerator WaitForFrame(int frames)
        {

            // Each yield of null resumes on the next frame, so this waits the given number of
            // frames.
            for (int i = 0; i < frames; i++)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Serializable so the awake skill panel's root and texts can be assigned in the inspector
        /// through the awakeSkill field.
        /// </summary>
        [Serializable]
        struct AwakeSkill
        {
            public GameObject root;
            public Text skillDescription;
            public Text skillCost;
            public Text skillTurn;
        }
    }
}
