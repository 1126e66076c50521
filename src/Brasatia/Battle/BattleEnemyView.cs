/*
 * Shows one enemy in battle: its element symbol, an HP gauge with digit images, an ensa countdown
 * indicator and a row of status-effect icons. Initialize hides the element and ensa visuals, and
 * Bind then takes a BattlerData, looks up the element in the Enemy master and subscribes to the
 * gauge, hp and OnUpdateStatus streams, so the view redraws on each new value. AddStatus and
 * UpdateStatus share statusEffectViewBuffer: the first adds or refreshes one icon per status type,
 * and the second counts every icon down and destroys the ones that run out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using CalbeTia.MVC;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.QuestData;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Battle
{
    public class BattleEnemyView : ViewBase
    {
        /// <summary>
        /// Inspector-set pairing of a skill effect type with its icon, looked up in AddStatus by
        /// comparing the enum's int value with BattleMemberStatus.type.
        /// </summary>
        [Serializable]
        private struct StatusPair
        {
            public SkillEffectType skillEffectType;
            public Sprite statusImage;
        }
        
        [SerializeField]
        public StatusEffectView statusEffectViewPref;
        [SerializeField]
        public GameObject statusEffectViewHolder;
        /// <summary>
        /// Live status icons under statusEffectViewHolder; AddStatus appends to it and UpdateStatus
        /// removes expired entries and destroys their objects.
        /// </summary>
        [SerializeField]
        public List<StatusEffectView> statusEffectViewBuffer;

        public ElementSymbolImage elementSymbolImage;
        [SerializeField]
        public Animator animator;
        [SerializeField]
        public Image image;
        [SerializeField]
        public Image hitPointGauge;
        [SerializeField]
        public Text ensaTurnLeftImage;
        [SerializeField]
        public Image ensaImageBase;
        /// <summary>
        /// Index 0 is used while the gauge is more than three points short of gauge_max, and index
        /// 1 from three points short up to full, so it needs at least two sprites.
        /// </summary>
        [SerializeField]
        public Sprite[] ensaTrunImage;
        [SerializeField]
        public GameObject ensaEffect;
        [SerializeField]
        public RectTransform portraitCenterPositionLocator;
        [SerializeField]
        public RectTransform hpImageBase;
        /// <summary>
        /// Digit images ordered from the ten-thousands place down to the ones place, as
        /// changeHpImage maps index 0 to 10000 and index 4 to 1.
        /// </summary>
        [SerializeField]
        private Image[] hpImages;
        [SerializeField]
        public Image targetMark;

        [SerializeField]
        private List<StatusPair> statusImages;

        public int SlotNo { get; private set; }

        protected override IEnumerator Initialize()
        {
            this.elementSymbolImage.gameObject.SetActive(false);
            this.ensaEffect.SetActive(false);
            this.ensaImageBase.gameObject.SetActive(false);
            this.ensaTurnLeftImage.gameObject.SetActive(false);
            yield return null;
        }

        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        protected override void Release()
        {

        }

        public void SetHP(int hp)
        {
            this.hitPointGauge.fillAmount = hp ;
        }

        /// <summary>
        /// Sets SlotNo, shows the element symbol, then wires the ensa, hp and status displays; each
        /// subscription redraws from the value it receives, so the view follows the BattlerData
        /// after this single call.
        /// </summary>
        public void Bind(BattlerData memberData)
        {
            SlotNo = memberData.slot_no;
            this.elementSymbolImage.gameObject.SetActive(true);
            this.elementSymbolImage.Id = MasterDataManager.Data.Enemy.Find(each => each.enemy_id == memberData.char_id).element;
            this.elementSymbolImage.Load();

            // With gauge_max of zero the ensa display stays hidden and no gauge subscription is
            // made.
            if (memberData.gauge_max == 0)
            {
                EnsaEffectUnVisible();
            }
            else
            {
                this.ensaImageBase.gameObject.SetActive(true);
                memberData.gauge.Subscribe(point =>
                {
                    if (memberData.gauge_max == 0)
                    {
                        EnsaEffectUnVisible();
                        return;
                    }
                    // Example with gauge_max 5: point 1 is below 2, so sprite 0 shows with no
                    // number; point 2 shows sprite 1 with "3" left; point 5 hides image and number
                    // and shows only the effect.
                    if (point < (memberData.gauge_max - 3))
                    {
                        //　残ターンが3以上の場合はゲージ溜まっているエフェクトを表示しない
                        this.ensaEffect.SetActive(false);
                        this.ensaImageBase.gameObject.SetActive(true);
                        //　残ターンが3以上の場合はゲージ溜まっている画像を表示
                        this.ensaImageBase.sprite = ensaTrunImage[0];
                        //　残ターンが3以上の場合は文字を非表示
                        this.ensaTurnLeftImage.gameObject.SetActive(false);

                    }
                    else
                    {
                        //　残ターンが3以内の場合はゲージ溜まっていない画像を表示
                        this.ensaImageBase.sprite = ensaTrunImage[1];
                        //　残ターンが0の時だけエフェクトを表示
                        this.ensaEffect.SetActive(point == memberData.gauge_max);
                        //　残ターンが0の場合は、画像と文字を非表示
                        this.ensaImageBase.gameObject.SetActive(!(point == memberData.gauge_max));
                        //　ターンを表示させる
                        this.ensaTurnLeftImage.text = (memberData.gauge_max - point).ToString();
                        // At point == gauge_max the image and number hide and only the effect
                        // shows; the base is shown again in either branch below that point.
                        this.ensaTurnLeftImage.gameObject.SetActive(!(point == memberData.gauge_max));
                    }
                });
            }
            
            this.hpImageBase.gameObject.SetActive(true);
            // Runs on each hp value: 150 of maxHp 300 fills the gauge to 0.5, and reaching 0 also
            // turns the ensa effect off before the digits are redrawn.
            memberData.hp.Subscribe((int hp) =>
            {
                if (hp == 0) ensaEffect.SetActive(false);
                this.hitPointGauge.fillAmount = (float)hp / memberData.maxHp;
                changeHpImage(hp);
            });

            // AddTo ties this subscription to the component's lifetime; the loop below then
            // applies statuses already present, so the icons reflect both current and later
            // updates.
            memberData.OnUpdateStatus.Subscribe((BattleMemberStatus status) =>
            {
                this.AddStatus(status);
            }).AddTo(this);

            foreach (var status in memberData.status)
            {
                this.AddStatus(status);
            }
        }

        private void EnsaEffectUnVisible()
        {
            ensaEffect.SetActive(false);
            ensaImageBase.gameObject.SetActive(false);
            ensaTurnLeftImage.gameObject.SetActive(false);
        }

        public void SetImage(string imageId)
        {
            this.image.SetSpriteByAsset(AssetbundleID.BATTLE, imageId, "Enemy");
            this.image.SetNativeSize();
            // Needs a IxvaNix.UIWriggler on the same object; GetComponent returns null without it
            // and this line throws.
            this.image.GetComponent<IxvaNix.UIWriggler>().enabled = true;
        }

        /// <summary>
        /// Negative hp is clamped to 0 and padded to five digits, so 42 becomes "00042". A zero
        /// digit is hidden only when hp is below its place value: the three leading zeros hide, and
        /// 4 and 2 get "hp_num_" sprites. Inner zeros stay visible, because 10042 is not below
        /// 1000. At hp 0 every digit, including the ones place, is hidden.
        /// </summary>
        private void changeHpImage(int currentHp)
        {
            currentHp = currentHp <= 0 ? 0 : currentHp;
            string strCurrentHp = string.Format("{0:D5}", currentHp);
            for (int columnOrder = 0; columnOrder < hpImages.Length; columnOrder++)
            {
                int number = int.Parse(strCurrentHp[columnOrder].ToString());
                int comparisonNumber = columnOrder == 0 ? 10000 : columnOrder == 1 ? 1000 : columnOrder == 2 ? 100 : columnOrder == 3 ? 10 : 1; 
                if (number <= 0 && currentHp < comparisonNumber) {
                    Color color = this.hpImages[columnOrder].color;
                    color.a = 0;//透明にしている
                    this.hpImages[columnOrder].color = color;
                }
                else
                {
                    // Alpha is set back to 1 here, so a digit hidden once shows again when it is
                    // later given a sprite.
                    Color color = this.hpImages[columnOrder].color;
                    color.a = 1;
                    this.hpImages[columnOrder].color = color;
                    this.hpImages[columnOrder].SetSpriteByAsset(AssetbundleID.BATTLE, "hp_num_" + number, "UI");
                }
               
            }
        }

        /// <summary>
        /// Decrements the turn count on the same BattleMemberStatus objects that AddStatus stored,
        /// so the countdown is written back into those instances. Expired views are only collected
        /// in the first loop, because removing from the list while iterating it with foreach would
        /// throw.
        /// </summary>
        public void UpdateStatus()
        {
            List<StatusEffectView> deleteTargets = new List<StatusEffectView>();
            foreach (var each in statusEffectViewBuffer)
            {
                each.status.turn--;
                each.turn.text = each.status.turn.ToString();
                if (each.status.turn <= 0)
                {
                    deleteTargets.Add(each);
                }
            }

            foreach (var each in deleteTargets)
            {
                statusEffectViewBuffer.Remove(each);
                Destroy(each.gameObject);
            }
        }

        /// <summary>
        /// Null statuses are ignored. A status whose type already has a view replaces that view's
        /// status and turn text, so repeated updates of one type never stack icons; a new type gets
        /// a new prefab instance under the holder.
        /// </summary>
        private void AddStatus(BattleMemberStatus status)
        {
            if (status == null)
            {
                return;
            }

            var index = statusEffectViewBuffer.FindIndex(each => each.status.type == status.type);
            if (index >= 0)
            {
                statusEffectViewBuffer[index].status = status;
                statusEffectViewBuffer[index].turn.text = status.turn.ToString();
            }
            else
            {
                statusEffectViewBuffer.Add(Instantiate(statusEffectViewPref, statusEffectViewHolder.transform));
                StatusEffectView effect = statusEffectViewBuffer.Last();
                effect.status = status;
                effect.turn.text = status.turn.ToString();
                // List.Find on a struct list returns a default StatusPair when no type matches,
                // which leaves the icon sprite null.
                var statusPair = statusImages.Find(each => (int) each.skillEffectType == status.type);
                effect.effectType.sprite = statusPair.statusImage;
            }
        }
    }
}
