/*
 * Shows one party member in battle: face, element symbol, HP gauge with digit images, a segmented
 * jintsu gauge with turns-left sprite and effect, and status-effect icons. Bind looks up the
 * element in the Hotoke master, then subscribes to the member's hp, gauge and OnUpdateStatus
 * streams, so each new value redraws its part; isBinded turns true only after all of this is done.
 * AddStatus and UpdateStatus share statusEffectViewBuffer in the same way as the enemy view: one
 * icon per status type, counted down and destroyed when its turns run out.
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
    public class BattleMemberView : ViewBase
    {
        [Serializable]
        private struct StatusPair
        {
            public SkillEffectType skillEffectType;
            public Sprite statusImage;
        }


        /// <summary>
        /// Set to true at the very end of Bind, so false means Bind has not yet finished.
        /// </summary>
        public bool isBinded = false;

        public StatusEffectView statusEffectViewPref;
        public GameObject statusEffectViewHolder;

        public List<StatusEffectView> statusEffectViewBuffer;

        public ElementSymbolImage elementSymbolImage;

        public Animator animator;

        public Image battleMemberFace;
        public Image hitPointGauge;
        public Image jintsuImage;
        public Image jintsuTurnLeftImage;
        public Image statusImage;
        public Image statusTurnImage;
        [SerializeField]
        private Image[] gauges;
        public Image jintsuImageBase;
        public GameObject jintsuEffect;
        /// <summary>
        /// Indexed by gauge_max minus the current gauge point, so it needs gauge_max + 1 sprites,
        /// from index 0 at a full gauge up to index gauge_max at empty.
        /// </summary>
        public Sprite[] jintsuTurnLeftImageNum;
        [SerializeField]
        private Image[] hpImages;
        public Image selectTarget;
        public int character_id;

        [SerializeField]
        private List<StatusPair> statusImages;

        private enum StatusView
        {
            first,
            second
        }

        public int SlotNo { get; private set; }


        /// <summary>
        /// Stores SlotNo and character_id, hides the jintsu effect and the target marker, and shows
        /// the element symbol before wiring the subscriptions.
        /// </summary>
        public void Bind(BattlerData memberData)
        {
            SlotNo = memberData.slot_no;
            this.jintsuEffect.SetActive(false);
            this.selectTarget.gameObject.SetActive(false);
            this.elementSymbolImage.gameObject.SetActive(true);
            this.elementSymbolImage.Id = MasterDataManager.Data.Hotoke.Find(each => each.hotoke_id == memberData.char_id).element;
            this.elementSymbolImage.Load();
            this.character_id = memberData.char_id;


            memberData.hp.Subscribe((int hp) =>
            {
                this.hitPointGauge.fillAmount = (float)hp / memberData.maxHp;
                Debug.Log("currentHp:" + hp);
                // Alive members get full white on face, jintsu image and element; dead ones are
                // tinted to 0.2 grey, lose raycasts on the jintsu image and have the jintsu effect
                // turned off. The turns-left image is greyed here but only ever set on death.
                if (memberData.IsAlive)
                {
                    Debug.Log("not change FaceColor target:" + memberData.slot_no);
                    this.battleMemberFace.color = new Color(1f, 1f, 1f, 1f);
                    this.jintsuImage.raycastTarget = true;
                    this.jintsuImage.color = new Color(1f, 1f, 1f, 1f);
                    this.elementSymbolImage.color = new Color(1f, 1f, 1f, 1f);
                }
                else
                {
                    Debug.Log("change FaceColor target:" + memberData.slot_no);
                    this.battleMemberFace.color = new Color(0.2f, 0.2f, 0.2f, 1f);
                    this.jintsuImage.raycastTarget = false;
                    this.jintsuImage.color = new Color(0.2f, 0.2f, 0.2f, 1f);
                    this.jintsuTurnLeftImage.color = new Color(0.2f, 0.2f, 0.2f, 1f);
                    this.elementSymbolImage.color = new Color(0.2f, 0.2f, 0.2f, 1f);
                    this.jintsuEffect.SetActive(false);
                }
                changeHpImage(hp);
            });

            // With no gauge maximum the whole jintsu base is hidden and the gauge stream is never
            // subscribed.
            if (memberData.gauge_max == 0)
            {
                this.jintsuImageBase.gameObject.SetActive(false);
            }
            else
            {
                memberData.gauge.Subscribe((int point) =>
                {
                    // Enables the first point segments: with five gauges and point 3, indices 0–2
                    // show and 3–4 hide. The enabled flag is written only when it actually
                    // changes.
                    for (int index = 0; index < gauges.Length; index++)
                    {
                        bool isEnabled = index < point;
                        if (gauges[index].enabled != isEnabled)
                        {
                            gauges[index].enabled = isEnabled;
                        }

                    }
                    if (this.jintsuTurnLeftImage != null)
                    {
                        this.jintsuTurnLeftImage.sprite = this.jintsuTurnLeftImageNum[memberData.gauge_max - point];
                    }

                    // A full gauge, or one above the maximum, plays the spawn sound, starts the
                    // effect animator and makes the jintsu image visible and clickable. This
                    // happens on every full value received, so the sound can repeat.
                    if (memberData.gauge_max <= point)
                    {
                        SoundConfigure.Play(SeId.ID_00008_SPAWN_SHOUKI);
                        this.jintsuEffect.SetActive(true);
                        this.jintsuEffect.GetComponent<Animator>().enabled = true;
                        this.jintsuImage.enabled = true;
                        this.jintsuImage.raycastTarget = true;
                    }
                    else
                    {
                        this.jintsuEffect.SetActive(false);
                        this.jintsuEffect.GetComponent<Animator>().enabled = false;
                        this.jintsuImage.enabled = false;
                    }
                });
            }

            // AddTo disposes this subscription with the component; existing statuses are applied
            // afterwards so the icons cover both the current and the later ones.
            memberData.OnUpdateStatus.Subscribe((BattleMemberStatus status) =>
            {
                this.AddStatus(status);
            }).AddTo(this);

            foreach (var status in memberData.status)
            {
                this.AddStatus(status);
            }
            isBinded = true;
        }

        /// <summary>
        /// Null statuses are skipped. A type that already has an icon gets its status and turn text
        /// replaced; a new type instantiates the prefab under the holder and takes its sprite from
        /// statusImages, which is null if no pair matches.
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
                statusEffectViewBuffer.Add(UnityEngine.Object.Instantiate(statusEffectViewPref, statusEffectViewHolder.transform));
                StatusEffectView effect = statusEffectViewBuffer.Last();
                effect.status = status;
                effect.turn.text = status.turn.ToString();
                var statusPair = statusImages.Find(each => (int)each.skillEffectType == status.type);
                effect.effectType.sprite = statusPair.statusImage;
            }
        }




        protected override IEnumerator Initialize()
        {
            this.elementSymbolImage.gameObject.SetActive(false);
            yield return null;
        }

        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        protected override void Release()
        {

        }

        /// <summary>
        /// Same digit logic as the enemy view with four places: 7 becomes "0007", the three leading
        /// zeros turn transparent and only the ones digit gets a sprite. At hp 0 all four digits
        /// are hidden.
        /// </summary>
        private void changeHpImage(int currentHp)
        {
            currentHp = currentHp <= 0 ? 0 : currentHp;
            string strCurrentHp = String.Format("{0:D4}", currentHp);
            for (int columnOrder = 0; columnOrder < hpImages.Length; columnOrder++)
            {
                int number = int.Parse(strCurrentHp[columnOrder].ToString());
                int comparisonNumber = columnOrder == 0 ? 1000 : columnOrder == 1 ? 100 : columnOrder == 2 ? 10 : 1;
                if (number <= 0 && currentHp < comparisonNumber)
                {
                    Color color = this.hpImages[columnOrder].color;
                    color.a = 0;//透明にしている
                    this.hpImages[columnOrder].color = color;
                }
                else
                {
                    Color color = this.hpImages[columnOrder].color;
                    color.a = 1;
                    this.hpImages[columnOrder].color = color;
                    this.hpImages[columnOrder].SetSpriteByAsset(AssetbundleID.BATTLE, "hp_num_" + number, "UI");
                }
            }
        }

        /// <summary>
        /// Decrements each stored status object in place and refreshes its text; views at zero or
        /// below are removed and destroyed only after the loop, since the list cannot change while
        /// foreach runs over it.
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
    }
}
