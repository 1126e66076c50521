/*
 * Shows the owned-equipment list for choosing the base equipment of an upgrade, fills a detail
 * panel for the chosen item, and opens a CompositionView for the composition itself. Initialize
 * wires both buttons and creates equipIcon, which SetUp, SelectElement and the popup close handler
 * reuse. SetUp resets the selection and the panel, and UpdateElement diffs the icon elements
 * against the new sorted list. Confirming checks that materials exist and hides listView while the
 * composition view is open; when that view closes, every element is rebuilt from the model. A long
 * press opens a single detail popup, and closing it refreshes protection flags and redraws the
 * list.
 */
using System;
using Brasatia.Common;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Brasatia.Common.Master;
using Brasatia.Partner;
using Brasatia.Tutorial;
using CalbeTia;
using CalbeTia.Manager;
using UniRx;

namespace Brasatia.Upgrade
{
    public class UpgradeEquipList : ElementList<CommonEquipIconElement,EquipData>
    {
        /// <summary>
        /// 拡張済み装備枠の数表示
        /// </summary>
        public Text equipNum;

        /// <summary>
        /// Source of the full owned-equipment list, also handed to the composition view.
        /// </summary>
        public UpgradeModel model;

        /// <summary>
        /// 母基装備リストのビュー
        /// </summary>
        public GameObject listView;

        /// <summary>
        /// 素材になる装備を選択し終わったらここに表示
        /// </summary>
        public GameObject compositionViewHolder;
        /// <summary>
        /// Prefab and current instance of the composition screen; the instance lives from
        /// confirmation until its OnClose fires.
        /// </summary>
        public CompositionView compositionViewPref;
        public CompositionView compositionView;

        /// <summary>
        /// 特性強化の際に母基装備として選んでいる装備
        /// </summary>
        public EquipData selectEquipData;

        /// <summary>
        /// 母基装備の名前攻撃の名前やレベルなどのUIテキスト
        /// </summary>
        public Text equipName;

        public Text lvText;
        public Text atk;
        public Text hp;
        public Text hotokeName;
        public Text skillDescription;
        public Text coolTime;
        public Text effectTime;

        /// <summary>
        /// Disabled until an element is selected, and disabled again by SetUp.
        /// </summary>
        public Button confrimButton;

        public Button helpButton;

        /// <summary>
        /// アイコン表示
        /// </summary>
        public EquipIcon equipIcon;

        /// <summary>
        /// Prefab for equipIcon, instantiated once under equipIconHolder in Initialize.
        /// </summary>
        public EquipIcon equipIconPref;
        public GameObject equipIconHolder;

        /// <summary>
        /// Prefab and single live instance of the long-press detail popup; LongClickElement creates
        /// one only while this field compares equal to null.
        /// </summary>
        public EquipDetailPopUp equipDetailPopUpPref;
        public EquipDetailPopUp equipDetailPopUp;

        /// <summary>
        /// Serial IDs of the selected elements in selection-list order, rebuilt on each read.
        /// </summary>
        public List<int> SelectEquipSerialIDList
        {
            get { return selectElementList.Select(each => each.Data.SerialID).ToList(); }
        }

        public override void Initialize()
        {
            base.Initialize();

            // Starts disabled because nothing is selected yet.
            confrimButton.interactable = false;
            confrimButton.OnClickAsObservable().Subscribe(_ =>
            {
                UpgradeConfrim();
            }).AddTo(this);

            confrimButton.SetPlaySE(SeId.ID_00001_CONFIRM);

            //ヘルプボタン押下時
            helpButton.OnClickAsObservable().Subscribe(_ =>
            {
                ShowHelp();
            }).AddTo(this);

            helpButton.SetPlaySE(SeId.ID_00001_CONFIRM);

            // Created once here and reused for every later selection and popup close.
            equipIcon = Instantiate(equipIconPref, equipIconHolder.transform);
        }

        protected override CommonEquipIconElement CreateElementInstance()
        {
            var element = base.CreateElementInstance();
            // Adds a UILongPress only when missing, and OnLongPress is assigned rather than added
            // to, so an element that is set up again keeps one long-press handler.
            if (element.gameObject.GetComponent<UILongPress>() == null)
            {
                element.gameObject.AddComponent<UILongPress>();
            }

            element.gameObject.GetComponent<UILongPress>().OnLongPress = () =>
            {
                LongClickElement(element);
            };
            return element;
        }

        protected override void SettingElement(CommonEquipIconElement element, EquipData data)
        {
            base.SettingElement(element, data);
            // Highlights the icon when the limited effects of the event running now target this
            // equipment ID.
            var currentEventId = EventMaster.GetCurrentEventId;
            element.ShowSpecialEffect(
                EventLimitedEffect.GetSpecialEffectTarget(
                    currentEventId, element.Data.EquipID,
                    EventLimitedEffectMaster.SourceType.EQUIP));
        }

        /// <summary>
        /// 装備所持リストの情報をセットする
        /// </summary>
        /// <param name="list"></param>
        public void SetUp(List<EquipData> list)
        {
            // Selection is reset before rebuilding, which is why the confirm button and the panel
            // texts are cleared below as well.
            RefleshSelectElement();
            UpdateElement(list);

            confrimButton.interactable = false;
            equipIcon.gameObject.SetActive(false);

            equipNum.text = list.Count.ToString();

            // Texts stay empty until SelectElement fills them.
            equipName.text = string.Empty;
            lvText.text = string.Empty;
            atk.text = string.Empty;
            hp.text = string.Empty;
            hotokeName.text = string.Empty;
            skillDescription.text = string.Empty;
            coolTime.text = string.Empty;
            effectTime.text = string.Empty;
        }

        /// <summary>
        /// Updates elements incrementally rather than rebuilding them. Example: the buffer holds A,
        /// B, C and the new sorted list is B, C, D; A is destroyed, the base receives only D, and
        /// the loop sets sibling indexes B=0, C=1, D=2.
        /// </summary>
        public override void UpdateElement(List<EquipData> list, bool refreshSelect = true)
        {
            DataList = list;
            var sort = GetSortList(list);
            // Data shown now but absent from the sorted list, by the equality Except applies to
            // EquipData.
            var unSelectID = elementBuffer.Select(each => each.Data).Except(sort).Select(each => each.SerialID)
                .ToList();
            foreach (var id in unSelectID)
            {
                var unSelectElement = elementBuffer.FirstOrDefault(each => each.Data.SerialID == id);
                // The buffer entry is dropped before its GameObject is destroyed, so later lookups
                // in this method no longer find it.
                elementBuffer.RemoveAll(each => each.Data.SerialID == id);
                Destroy(unSelectElement.gameObject);
            }

            // Passes only data that has no element yet, so existing elements and their state are
            // kept.
            base.UpdateElement(sort.ToList().Except(elementBuffer.Select(each => each.Data)).ToList(), refreshSelect);

            for (var i = 0; i < sort.Count; i++)
            {
                // Guards Find, since a sorted entry may have no element in the buffer.
                if (elementBuffer.Any(each => each.Data.SerialID == sort[i].SerialID))
                {
                    var element = elementBuffer.Find(each => each.Data.SerialID == sort[i].SerialID);
                    // Layout order follows the sorted list.
                    element.transform.SetSiblingIndex(i);
                }
            }
        }

        protected override void SelectElement(CommonEquipIconElement element)
        {
            base.SelectElement(element);
            // selectEquipData is what UpgradeConfrim checks materials against.
            selectEquipData = element.Data;
            equipIcon.gameObject.SetActive(true);
            equipIcon.Load(element.Data);
            // The large icon shows the rarity image and frame but hides the level image; the popup
            // close handler repeats these steps.
            equipIcon.rarityImage.gameObject.SetActive(true);
            equipIcon.rarityFlame.gameObject.SetActive(true);
            equipIcon.levelImage.gameObject.SetActive(false);
            equipIcon.SetRarityFrame(element.Data.data, SIZE.M);
            equipIcon.SetRarityIcon(element.Data.data, SIZE.M);

            confrimButton.interactable = true;
            equipName.text = element.Data.EquipName;
            // Current level over maximum, e.g. 3/10.
            lvText.text = element.Data.Level.ToString() + "/" + element.Data.MaxLevel.ToString();
            atk.text = element.Data.Atk.ToString();
            hp.text = element.Data.Def.ToString();
            // Hotoke name comes from master data by JintsuHotokeID; when there is no match, the
            // text stays empty.
            var hotoke = MasterDataManager.Data.Hotoke.FirstOrDefault(a => a.hotoke_id == element.Data.JintsuHotokeID);
            if (hotoke != null)
            {
                hotokeName.text = hotoke.name;
            }
            else
            {
                hotokeName.text = string.Empty;
            }

            skillDescription.text = element.Data.Description;
            // Cost is shown with a turn suffix.
            coolTime.text = $"{element.Data.Cost}ターン";
            // A Turn of 0 shows the permanent label instead of a turn count.
            effectTime.text = element.Data.Turn == 0 ? "永続" : $"{element.Data.Turn}ターン";
        }

        protected override List<EquipData> GetSortList(List<EquipData> list)
        {
            // Orders the base result ascending by IsAwakening; OrderBy is stable, so the base
            // order holds within each group.
            var mod = base.GetSortList(list).OrderBy(each => each.IsAwakening);
            return mod.ToList();
        }

        /// <summary>
        /// Checks that composition materials exist before swapping the list for the composition
        /// view.
        /// </summary>
        private void UpgradeConfrim()
        {
            //選択したものの1つ上のレアリティのバトル用オブジェクトIDを配列で初期化
            var rearity_ObjectID = selectEquipData.GetRarityMasterData().object_ids.Split(',');
            // Owned bills whose bill_id appears in the selected rarity's object_ids, compared as
            // strings.
            var billsId = GameData.Instance.bill.Where(each => rearity_ObjectID.Contains(each.bill_id.ToString()))
                .Select(each => each.bill_id);
            //強化大本にした種別の装備が所持リストに２つ以上あるか
            if (model.GetAllEquipList().Where(each => each.SerialID != selectEquipData.SerialID &&
                                                      each.EquipID == selectEquipData.EquipID).Count() == 0)
                //1つ上レアリティのバトル用オブジェクトを所持してるか
                if (billsId.Count() == 0 ||
                    (billsId.Where(each => string.IsNullOrEmpty(MasterDataManager.Data.Bill.First(b => b.bill_id == each).expire_at))
                         .Count() == 0 &&
                     billsId.Where(each => !string.IsNullOrEmpty(MasterDataManager.Data.Bill.First(b => b.bill_id == each).expire_at))
                         .All(@_ => DateTime.Parse(MasterDataManager.Data.Bill.First(b => b.bill_id == @_).expire_at) <
                                    TimeSystemManager.Instance.Now)))
                {
                    //どちらも所持していないだけ
                    CommonDialog.ShowConfirmDialog(
                        "合通に必要な素材を持っていないため強化できません。\n強化したい神通と同じ神通、または神通と\n同じレアリティーの神通玉が必要です。");
                    return;
                }

            // The list is hidden rather than destroyed so it can be shown again on close.
            listView.SetActive(false);
            compositionView = Instantiate(compositionViewPref, compositionViewHolder.transform);
            compositionView.model = model;
            compositionView.Initialize();
            // Target is the first selected element's data.
            compositionView.SetTargetEquip(selectElementList.First().Data);
            compositionView.Show();
            // On close, the view and every element are destroyed and the buffer is cleared, so
            // SetUp's diff starts empty and rebuilds all elements from the model, limited to
            // Rarity 5 or below; the subscription ends with the view's GameObject.
            compositionView.OnClose.Subscribe(a =>
            {
                Destroy(compositionView.gameObject);
                listView.SetActive(true);
                foreach (var item in elementBuffer)
                {
                    Destroy(item.gameObject);
                }

                elementBuffer.Clear();

                SetUp(model.GetAllEquipList().Where(each => each.Rarity <= 5).ToList());
            }).AddTo(compositionView.gameObject);
        }

        /// <summary>
        /// ヘルプ表示
        /// </summary>
        private void ShowHelp()
        {
            // Each call loads the tutorial prefab from the asset bundle and places a new popup in
            // the front UI.
            TutorialPopup help = UnityEngine.Object.Instantiate(
                AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.TUTORIAL, "UpgradeTutorialPopup")).GetComponent<TutorialPopup>();
            help.Initialize();
            HeaderManager.SetFrontUI(help.gameObject);

            // 新しいポップアップの位置を調整
            var rt = help.GetComponent<RectTransform>();
            // Zero offsets make the popup's rect match its anchors.
            var offsetMin = new Vector2(0, 0);
            help.GetComponent<RectTransform>().offsetMin = offsetMin;
            rt.offsetMax = offsetMin;
        }

        /// <summary>
        /// Does nothing while a detail popup exists; a new popup gets the current elements' data
        /// and the pressed item's index.
        /// </summary>
        private void LongClickElement(CommonEquipIconElement element)
        {
            if (equipDetailPopUp == null)
            {
                equipDetailPopUp = Instantiate(equipDetailPopUpPref);
                HeaderManager.SetFrontUI(equipDetailPopUp.gameObject);
                // 新しいポップアップの位置を調整
                var rt = equipDetailPopUp.GetComponent<RectTransform>();
                var offsetMin = new Vector2(0, 0);
                equipDetailPopUp.GetComponent<RectTransform>().offsetMin = offsetMin;
                rt.offsetMax = offsetMin;
                // Snapshot of the buffer's data at press time; the close handler refreshes and
                // redisplays this list.
                var equipList = elementBuffer.Select(each => each.Data).ToList();
                equipDetailPopUp.list = equipList;
                equipDetailPopUp.onResultDestory = true;
                equipDetailPopUp.selectIndex = equipList.IndexOf(element.Data);
                equipDetailPopUp.Initialize();

                //大きい詳細
                equipDetailPopUp.OnResult
                    .Where(result => result == CommonPopup.Result.CLOSE)
                    .Subscribe(_ =>
                    {
                        foreach (var equip in equipList)
                        {
                            // Copies is_protected from GameData.Instance.equip by serial ID, so
                            // the list shows the protection state held there.
                            equip.data.is_protected = GameData.Instance.equip
                                .First(e => e.serial_id == equip.SerialID).is_protected;
                        }

                        // refreshSelect false keeps the selection, and the selected elements are
                        // marked selected again after the update.
                        UpdateElement(equipList, false);
                        selectElementList.ForEach(s => s.Select(true));

                        // Redraws the large icon from the long-pressed element's data.
                        if (equipIcon != null)
                        {
                            equipIcon.gameObject.SetActive(true);
                            equipIcon.Load(element.Data);
                            equipIcon.rarityImage.gameObject.SetActive(true);
                            equipIcon.rarityFlame.gameObject.SetActive(true);
                            equipIcon.levelImage.gameObject.SetActive(false);
                            equipIcon.SetRarityFrame(element.Data.data, SIZE.M);
                            equipIcon.SetRarityIcon(element.Data.data, SIZE.M);
                        }
                    })
                    .AddTo(equipDetailPopUp.gameObject);
            }
        }
    }
}
