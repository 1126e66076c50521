/*
 * Picks and plays special voice lines for one hotoke, using master rows keyed by its hotoke_id,
 * the current target and who holds the leader slot. Callers set the target and the leader flags
 * first; GetOrgnizeType then chooses the row type used for the lookup. The static members run a
 * repeating idle timer. It polls every 10 ms and counts down unless the mouse is held or a popup
 * is open. When the count runs out it invokes IsPlayVoice for the hotoke and restarts for a random
 * hotoke.
 */
using CalbeTia;
using Brasatia.Protocol.DataFormat.UserData;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Brasatia
{
    public class OrganizeVoiceData
    {
        public int hotoke_id { get; private set; }
        public int target_id { get; private set; }
        /// <summary>
        /// Both flags stay false until SetIsLeader and SetIsLeaderTarget are called.
        /// </summary>
        public bool isLeader { get; private set; }
        public bool isLeaderTarget { get; private set; }


        /// <summary>
        /// The constructor replaces this initial empty list with every special-voice row for this
        /// hotoke.
        /// </summary>
        public List<Common.Master.OrganizeSpecialVoiceMaster> data = new List<Common.Master.OrganizeSpecialVoiceMaster>();
        public OrganizeVoiceData (int hotoke_id)
        {
            this.hotoke_id = hotoke_id;
            data = MasterDataManager.Data.OrganizeSpecialVoice.Where(a => a.hotoke_id == hotoke_id).ToList();
        }

        public void SetTarget(int target_id)
        {
            this.target_id = target_id;
        }

        /// <summary>
        /// True when a row of this type targets the current target_id.
        /// </summary>
        public bool TargetsHotoke(int type)
        {
            return data.Where(a => a.type == type).Any(a => a.target_hotoke_id == target_id);
        } 
        public bool TargetsHotoke()
        {
            // The row type comes from the current leader flags, so SetIsLeader and
            // SetIsLeaderTarget must be called before this.
            return TargetsHotoke((int)GetOrgnizeType());
        } 

        /// <summary>
        /// voice_file must hold an integer; First throws if no row matches target and type, so
        /// check TargetsHotoke first.
        /// </summary>
        public VoiceId GetVoiceData(int type)
        {
            return (VoiceId)data.Where(a => a.target_hotoke_id == target_id).Where(a => a.type == type).Select(a => int.Parse(a.voice_file)).First();
        }

        public SoundID GetSoundID(int type)
        {
            // The voice id is resolved through GetVoiceData, so the same precondition on target
            // and type applies.
            return SoundConfigure.GetCommonVoiceId(hotoke_id, GetVoiceData(type));
        }

        public SoundID GetSoundID(VoiceId voiceId)
        {
            return SoundConfigure.GetCommonVoiceId(hotoke_id, voiceId);
        }

        public static SoundID GetSoundID(int hotoke_id, VoiceId voiceId)
        {
            return SoundConfigure.GetCommonVoiceId(hotoke_id, voiceId);
        }

        /// <summary>
        /// Coroutine that waits for this hotoke's sound bundle to download, then stops any playing
        /// voice before starting the new one.
        /// </summary>
        public IEnumerator PlayVoice(SoundID soundID)
        {
            //アセットバンドル読み込み
            yield return AssetBundleManager.DownloadAssetBundles(new string[] { AssetbundleID.CHARACTER_SOUNDS(hotoke_id) });
            CalbeTia.Sound.SoundManager.Stop(CalbeTia.Sound.SoundType.VOICE);
            CalbeTia.Sound.SoundManager.Play(soundID);
        }

        public static List<UserPartySlot> GetWhereData(List<UserPartySlot> partyDataSlot, int slot_id)
        {
            // Returns every slot except the one with slot_id, and leaves the input list unchanged.
            return partyDataSlot.Where(a => a.slot_id != slot_id).ToList();
        }
        public void SetIsLeader(List<UserPartySlot> slot, int leader_slot)
        {
            // True only when this hotoke occupies the leader slot among the given slots.
            this.isLeader = slot.Where(a => a.hotoke_id == this.hotoke_id).Any(a => a.slot_id == leader_slot);
        }
        public void SetIsLeaderTarget(UserPartySlot slot, int leader_slot)
        {
            this.isLeaderTarget = slot.slot_id == leader_slot;
        }


        public OrganizeType GetOrgnizeType()
        {
            // Only one-sided leadership picks a specific type. When both flags or neither flag is
            // set, the result is NEITHER.
            if (isLeader && !isLeaderTarget)
            {
                return OrganizeType.THIS_LEADER_HOTOKE;
            }
            else if (!isLeader && isLeaderTarget)
            {
                return OrganizeType.TARGET_LEADER_HOTOKE;
            }
            else
            {
                return OrganizeType.NEITHER;
            }
        }


        public VoiceId GetLeaderChackVoiceId(VoiceId trueVoiceId, VoiceId falseVoiceId)
        {
             return isLeader ? trueVoiceId : falseVoiceId;
        }



        /// <summary>
        /// Idle period in countdown units. The countdown subtracts 0.01 on each 10 ms tick, so 300
        /// is roughly 300 seconds.
        /// </summary>
        public const int putEventTime = 300;
        /// <summary>
        /// Holds the last sampled left mouse button state; a held press resets the countdown.
        /// </summary>
        public static bool operated = false;
        /// <summary>
        /// Holds the current countdown subscription, which each PlayPutTimer call overwrites.
        /// </summary>
        public static IDisposable playTimer;
        /// <summary>
        /// Must be assigned before a countdown finishes, because PutHotokeTalk invokes it without a
        /// check.
        /// </summary>
        public static Action<int> IsPlayVoice; //再生のメソッドを入れる

        public static void PlayPutTimer(int time, int hotoke_id)
        {
            Debug.Log("I started the voice timer.");
            // The subscription fires once, because the observable ends with First.
            playTimer = createCountDownObservable(time).Subscribe(_=>
            {
                PutHotokeTalk(hotoke_id);
            });
        }

        static System.IObservable<float> createCountDownObservable(float time)
        {
            const float timeSpeed = 0.010f;
            // Ticks start immediately and repeat every 10 ms. The mouse sample comes first, so it
            // is updated even on ticks that the later filters drop. The option check resets time
            // to putEventTime whenever putVoiceMute is false, which holds the countdown. Ticks
            // taken while the option or equip list popup is open are skipped without decrementing.
            return Observable.Timer(TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(timeSpeed))
                            .Select(_ => operated = Input.GetMouseButton(0))
                            .Where(_ => isPutOptionData(ref time))//ON Or OFF
                            .Where(_ => GameObject.Find("OptionPopup(Clone)") == null)
                            .Where(_ => GameObject.Find("EquipListView(Clone)") == null)
                            .Select(_ => time = operated ? putEventTime : time - timeSpeed)
                            .First(_ => time<=0);
        }


        private static bool isPutOptionData(ref float time)
        {
            // Options are reloaded on every tick, so a changed setting takes effect on the running
            // timer.
            Brasatia.Option.OptionPrefs.LoadVolumeOption();
            if (!Brasatia.Option.OptionPrefs.volumeData.putVoiceMute)
            {
                time = OrganizeVoiceData.putEventTime;
            }
            return Brasatia.Option.OptionPrefs.volumeData.putVoiceMute;
        }



        private static void PutHotokeTalk(int hotoke_id)
        {
            IsPlayVoice(hotoke_id);
            // Starts the next countdown for a random hotoke from GameData, so the cycle repeats
            // until playTimer is disposed.
            PlayPutTimer(OrganizeVoiceData.putEventTime, GameData.Instance.hotoke.Random().hotoke_id);
        }
    }
}
