/*
 * Holds one battle participant's live state: hp and gauge as ReactiveProperty values, so observers
 * see each change, plus their maxima, status effects and flags. Instances come from
 * GetBattleCharacterData, which copies a server BattleMember, or from GetDummy, which uses fixed
 * test values. IsAlive, CanUseJintsu and IsHpSlander are computed from the current values on each
 * read. AddStatus adds or renews an effect and announces it through OnUpdateStatus, which the
 * constructor sets up before any object initializer runs.
 */
using System.Collections.Generic;
using System.Linq;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.QuestData;
using System;
using UniRx;
using UnityEngine;

namespace Brasatia
{
    [System.Serializable]
    public class BattlerData
    {
        public int slot_no;
        public int char_id;
        public ReactiveProperty<int> hp=new ReactiveProperty<int>();  //キャラクターのhp
        public int maxHp; //キャラクターのhp
        public ReactiveProperty<int> gauge=new ReactiveProperty<int>();  //キャラクターのgauge
        public int gauge_max; //キャラクターのgauge
        public List<BattleMemberStatus> status=new List<BattleMemberStatus>(); //状態
        public bool SlanderFlag;
        public int jintsu_id; // いま発動可能な陣瞬
        public bool IsAwakeEquip; // 覚醒しているかどうか
        
        private Subject<BattleMemberStatus> onUpdateStatus;  // 状態の登録

        public BattlerData()
        {   
            onUpdateStatus=new Subject<BattleMemberStatus>();
            OnUpdateStatus=onUpdateStatus.AsObservable();
        }

        public IObservable<BattleMemberStatus> OnUpdateStatus { get; private set; }
        
        public static BattlerData GetDummy(int slotNo)
        {
            // Object initializers run after the constructor, so the subject and the
            // field-initialized ReactiveProperty instances already exist; "hp = { Value = 5 }"
            // sets Value on that existing property rather than replacing it.
            return new BattlerData
            {
                slot_no = slotNo,
                char_id = 1,
                hp = { Value = 5 },
                maxHp = 5,
                gauge_max = 6,
                gauge = { Value = 0 },
                status = new List<BattleMemberStatus>(),
                SlanderFlag = false,
                jintsu_id=0,
                IsAwakeEquip = false
            };
        }
        
        public static BattlerData GetBattleCharacterData(BattleMember member)
        {
            // status is given the member's own list object, so later AddStatus calls also change
            // member.status.
            return new BattlerData
            {
                slot_no = member.slot_id,
                char_id = member.character_id,
                hp = { Value = member.hp },
                maxHp = member.hp_max,
                gauge = { Value = member.gauge },
                gauge_max = member.gauge_max,
                status = member.status,
                SlanderFlag = false,
                jintsu_id=0,
                IsAwakeEquip = false,
            };
        }
        
        
        public void ApplyDamage(int damage)
        {
            Debug.Log("currentdamage:"+damage);
            // Not clamped: 7 damage on 5 hp leaves -2, which IsAlive treats as dead.
            hp.Value -= damage;
            Debug.Log("currentHp:"+hp.Value);
        }

        public bool IsAlive
        {
            get
            {
                return hp.Value > 0;
            }
        }

        public bool CanUseJintsu
        {
            get
            {
                // True once the gauge reaches gauge_max; the dummy's 0 of 6 gives false.
                return gauge.Value >= gauge_max;
            }
        }
        public bool IsHpSlander
        {
            get
            {   
                // HPが3割以下のキャラクターがいる。
                double ceilingValue = System.Math.Ceiling(maxHp * 0.3);
                // The threshold is 30% of maxHp rounded up: maxHp 5 gives ceil(1.5) = 2, so hp of
                // 2 or less counts.
                return hp.Value <= ceilingValue;
            }
        }

        public void AddStatus(int effectType,int turn)
        {
            BattleMemberStatus battleMemberStatus;
            // 同じタイプが見つかったら上書きする.
            if (status.Count(a => a.type == effectType) > 0)
            {
                // Only the first entry of this type is touched, and its turn count is replaced,
                // not added to.
                battleMemberStatus = status.Find(a => a.type == effectType);
                battleMemberStatus.turn = turn;
            }
            else // 存在しないタイプなら、リストに追加する。
            {
                battleMemberStatus = new BattleMemberStatus
                {
                    type = effectType,
                    turn = turn,
                };
                status.Add(battleMemberStatus);
            }
            
            // Fires for both new and renewed effects, carrying the entry whose turn was just set.
            onUpdateStatus.OnNext(battleMemberStatus);
        }
    }
}
