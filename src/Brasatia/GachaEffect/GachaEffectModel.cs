/*
 * Requests gacha results, either a normal draw or the tutorial draw, and turns each returned item
 * into a GachaEffectData keyed by its position in the response, while collecting the asset bundle
 * IDs those items need. The _isCommunication flag is set before a request is sent and is cleared
 * only in the two response handlers, so any further request is refused until a response arrives.
 * Playback methods load a Timeline asset from the gacha effect bundle into the given
 * PlayableDirector and start it through MainThreadDispatcher. They set _isPlay on start, and a
 * finish callback or Cancel clears it. DoPlay reads lottery, so Lottery must have run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using CalbeTia;
using MasterData = Brasatia.MasterData;
using Brasatia.Common;
using System.Linq;
using UnityEngine.Events;
using CalbeTia.CommunicationProtocol;
using UniRx;

namespace Brasatia.GachaEffect {
	public class GachaEffectModel : BrasatiaModelBase {
		private	bool _isCommunication;  // 通信中
		private	bool _isPlay;			// 再生中
        private bool _isCancel;         //スキップした形跡
        /// <summary>
        /// Set by GachaPlay so that ReceiveResponseGachaPlay can look up the gacha's type in master
        /// data when the response arrives.
        /// </summary>
        private int _gachaId;

		/// <summary>
		/// Filled lazily by Lottery. It is null until Lottery has been called once, and DoPlay
		/// dereferences it.
		/// </summary>
		public	GachaEffectLotteryData	lottery;
		/// <summary>
		/// Keys restart at 0 on every AddEffectData call, and Dictionary.Add throws on a duplicate
		/// key. This must therefore be emptied before a second response is added.
		/// </summary>
		public	Dictionary<int, GachaEffectData>	effectList = new Dictionary<int, GachaEffectData>();
		/// <summary>
		/// Accumulates across responses in insertion order. Each ID is added only when it is not
		/// already present.
		/// </summary>
		private List<string>	_assetList = new List<string>();

		public GachaEffectModel() {}

		public	bool	isCommunication { get { return _isCommunication; } }
		public	bool	isPlay() {
			return _isPlay;
		}
		public bool isCancel {
			get{ return _isCancel; }
			set{ _isCancel = value; }
		}

        public bool HasNewCharacter {
            get;
            set;
        }
        public bool HasSatoriMode {
            get;
            set;
        }
        public int playNum {
            get;
            set;
        }

        /// <summary>
        /// エフェクトリストの数(ガチャの数)
        /// </summary>
        public int count
        {
			get { return effectList.Count; }
		}

		protected override void Release() {
		}

		/// <summary>
		/// Returns a new array, so callers cannot change the internal list through it.
		/// </summary>
		public string[] assetList {
			get { return _assetList.ToArray(); }
		}
		public void DebugLogAssetList() {
			foreach (string asset in _assetList) {
				Debug.Log(asset);
			}
		}
		/// <summary>
		/// Works out every bundle one result needs and appends the new ones. Characters get a
		/// portrait, their own sound bundle, their common bundle in place of the equip-name bundle,
		/// and the introduction bundle when new. Other objects get a still-image bundle from the
		/// Jintsu helper. Every result also adds the cut-in bundle and both cut-in characters'
		/// sound bundles, so cutinCharaId_1 and cutinCharaId_2 must already be set.
		/// </summary>
		private void AddDLAssetBundleList(GachaEffectData d) {
            string addLinkedImageAsset = null;
            string playVoiceAsset = null;
            string addIntroductionImageAsset = null;
            string addlastImageAsset = null;

            string cutinAsset = AssetbundleID.GACHA_EFFECT_CUTIN;
            string cutinVoice1Asset = AssetbundleID.CHARACTER_SOUNDS(d.cutinCharaId_1);
            string cutinVoice2Asset = AssetbundleID.CHARACTER_SOUNDS(d.cutinCharaId_2);
			string equipIconAsset = AssetbundleID.EQUIPNAME;

			if (d.objectType == ObjectType.CHARACTER) {
				// D5 pads to five digits, so hotokeId 42 becomes "00042", while 123456 stays six
				// digits.
				string hotokeIdStr = string.Format("{0:D5}", d.hotokeId);
                addLinkedImageAsset = AssetbundleID.GACHA_EFFECT_COMMON_PORTRAIT(hotokeIdStr);
				equipIconAsset = AssetbundleID.CHARACTER_COMMON(d.hotokeId);

				playVoiceAsset = AssetbundleID.CHARACTER_SOUNDS(d.hotokeId);

				if (d.isNew) {
					addIntroductionImageAsset = AssetbundleID.GACHA_EFFECT_INTRODUCTION;
				}
			} else {
				addLinkedImageAsset = Brasatia.Helper.Jintsu.GetStillAssetBundleID(d.hotokeId, d.equipId, (EquipRarity)d.rarity);
			}

            // Null or empty IDs are skipped, as are IDs already listed.
            if (!string.IsNullOrEmpty(addLinkedImageAsset) && !_assetList.Contains(addLinkedImageAsset)) {
                _assetList.Add(addLinkedImageAsset);
            }
            if (!string.IsNullOrEmpty(playVoiceAsset) && !_assetList.Contains(playVoiceAsset)) {
                _assetList.Add(playVoiceAsset);
            }
            if (!string.IsNullOrEmpty(addIntroductionImageAsset) && !_assetList.Contains(addIntroductionImageAsset)) {
                _assetList.Add(addIntroductionImageAsset);
            }
            if (!string.IsNullOrEmpty(cutinAsset) && !_assetList.Contains(cutinAsset)) {
                _assetList.Add(cutinAsset);
            }
            if (!string.IsNullOrEmpty(cutinVoice1Asset) && !_assetList.Contains(cutinVoice1Asset)) {
                _assetList.Add(cutinVoice1Asset);
            }
            if (!string.IsNullOrEmpty(cutinVoice2Asset) && !_assetList.Contains(cutinVoice2Asset)) {
                _assetList.Add(cutinVoice2Asset);
            }
            if (!_assetList.Contains(equipIconAsset)) {
				    _assetList.Add(equipIconAsset);
			}
		}

		public	void	TutorialPlay() {
			if (_isCommunication) {
				Debug.LogWarning("[Tutorial] Before receive response gacha result = " + _isCommunication);
				return;
			}

			_isCommunication = true;

			var reqData = new Protocol.Tutorial.Gacha.RequestTutorialGacha() {
				flag = 32
			};

			// The reply is handled by ReceiveResponseTutorialPlay, which is the only place that
			// clears the flag set above for this request.
			Brasatia.Protocol.Tutorial.Gacha.Protocol_TutorialGacha.Send(reqData, ReceiveResponseTutorialPlay);
		}

		public	void	ReceiveResponseTutorialPlay(CalbeTia.CommunicationProtocol.ResponseCommon<Brasatia.Protocol.Tutorial.Gacha.ResponseTutorialGacha> response) {
			Brasatia.Protocol.Tutorial.Gacha.ResponseTutorialGacha result = response.data.result;
			// Converting also records tutorial progress, so progress is recorded even when the
			// result list is empty.
			AddEffectData(ConvertTutorialResult(result.result));

			_isCommunication = false;
		}

		/// <summary>
		/// Ignores the call with a warning while an earlier request is still awaiting its response.
		/// </summary>
		public	void	GachaPlay(int gachaId, int paymentId, int playCount) {
			if (_isCommunication) {
				Debug.LogWarning("ガチャ結果受信前に再度ガチャを引こうとしている = " + _isCommunication);
				return;
			}
			
			_isCommunication = true;
            _gachaId = gachaId;

            var reqData = new Protocol.Gacha.RequestGachaPlay() {
                gacha_id = gachaId,
                payment_id = paymentId,
                play_cont = playCount
            };

            Brasatia.Protocol.Gacha.Protocol_GachaPlay.Send(reqData, ReceiveResponseGachaPlay);
        }

        void ReceiveResponseGachaPlay(CalbeTia.CommunicationProtocol.ResponseCommon<Brasatia.Protocol.Gacha.ResponseGachaPlay> response) {
            Brasatia.Protocol.Gacha.ResponseGachaPlay data = response.data.result;
            // The gacha type comes from the master data entry whose gacha_id matches the one
            // stored when the request was sent.
            GachaTop.GachaType type = (GachaTop.GachaType)MasterDataManager.Data.Gacha.Find(gacha => gacha.gacha_id == _gachaId).type;
            // Satori mode applies only to a FEVER gacha past its first step. For example,
            // step.current 2 sets the flag, while 1 leaves it unchanged. Nothing here ever resets
            // it to false.
            if (type == GachaTop.GachaType.FEVER && data.step.current > 1)
            {
                HasSatoriMode = true;
            }

            AddEffectData(data.result);

			_isCommunication = false;
		}

        /// <summary>
        /// Copies each tutorial result field by field into the normal result type, so both paths
        /// share AddEffectData.
        /// </summary>
        List<Protocol.Gacha.ResponseGachaPlayResult> ConvertTutorialResult(List<Protocol.Tutorial.Gacha.ResponseTutorialGachaResult> results) {

			List<Protocol.Gacha.ResponseGachaPlayResult> convertResult = new List<Protocol.Gacha.ResponseGachaPlayResult>();

			foreach (var tutorialResult in results) {
				Protocol.Gacha.ResponseGachaPlayResult convert = new Protocol.Gacha.ResponseGachaPlayResult();
				convert.status = tutorialResult.status;
				convert.serial_id = tutorialResult.serial_id;
				convert.object_type = tutorialResult.object_type;
				convert.object_id = tutorialResult.object_id;
				convert.object_quantity = tutorialResult.object_quantity;
				convert.object_data = tutorialResult.object_data;
				convert.is_new = tutorialResult.is_new;
				convertResult.Add(convert);
			}

			GameData.UpdateUserTutorialFlag(Consts.TutorialProgress.GACHA);
			return convertResult;
		}

		private void AddEffectData(List<Brasatia.Protocol.Gacha.ResponseGachaPlayResult> results) {

			string debugLog = string.Empty;
			int count = 0;
			// Each item gets its zero-based index in this response as both its count and its
			// effectList key.
			foreach (var item in results) {
				debugLog += DebugResponseResult(item);
				GachaEffectData data = new GachaEffectData(item);
				// Equipment results get a synthetic level-1 UserEquip built from the equip ID,
				// plus an EquipData wrapping it.
				if (data.objectType == ObjectType.EQUIPMENT) {
					data.userEquip = new Protocol.DataFormat.UserData.UserEquip();
					data.userEquip.equip_id = data.equipId;
					data.userEquip.level = 1;
					data.equip = new EquipData(data.userEquip);
				}
				data.count = count;
                {
                    // Two random character IDs are drawn for the cut-ins. This must happen before
                    // AddDLAssetBundleList, which reads both IDs to add their sound bundles.
                    int[] rndTable = Brasatia.GachaTop.GachaLib.GetRandomThirteenHotoke(2);
                    data.cutinCharaId_1 = rndTable[0];
                    data.cutinCharaId_2 = rndTable[1];
                }

				effectList.Add(count, data); 

				AddDLAssetBundleList(data);

				count++;
			}
		}

		/// <summary>
		/// Plays immediately rather than as a coroutine. The finish callback only clears _isPlay.
		/// </summary>
		public void DoPlaySimpleResult(PlayableDirector director) {

			Debug.Log("DoPlaySimpleResult ---");
			_isPlay = true;
			director.playableAsset = AssetBundleManager.LoadAsset<PlayableAsset>(AssetbundleID.GACHA_EFFECT, "timeline_start_lottery");
			MainThreadDispatcher.StartCoroutine(director.Play(() => { OnFinishSimpleResult(director); }));
		}

		private void OnFinishSimpleResult(PlayableDirector director) {
			Debug.Log("OnFinishSimpleResult ---");
			_isPlay = false;
		}

		/// <summary>
		/// Must be run as a coroutine. It loads the short timeline, waits one frame, then activates
		/// the director's GameObject and plays.
		/// </summary>
		public IEnumerator DoPlayLowRareEquip(PlayableDirector director) {
			_isPlay = true;
			Debug.Log("DoPlayLowRareEquip");
			director.playableAsset = AssetBundleManager.LoadAsset<PlayableAsset>(AssetbundleID.GACHA_EFFECT, "Gacha_effect_short");
            yield return null;
			director.transform.gameObject.SetActive(true);
			MainThreadDispatcher.StartCoroutine(director.Play(() => { OnFinishGachaEffect(director); }));
		}

		public	IEnumerator DoPlay(PlayableDirector director) {
			_isPlay = true;
			Debug.Log("DoPlay");
			director.playableAsset = AssetBundleManager.LoadAsset<PlayableAsset>(AssetbundleID.GACHA_EFFECT, "Gacha_effect_timeline");
			// Restricts playback to the track groups named by the lottery's chosen commands.
			director.SetPlayTracks(lottery.GetCommandsAsTrackGroupNames().ToArray());
			yield return null;
			director.transform.gameObject.SetActive(true);
			MainThreadDispatcher.StartCoroutine(director.Play(() => { OnFinishGachaEffect(director); }));
		}

		/// <summary>
		/// Clears _isPlay at once rather than waiting for a finish callback.
		/// </summary>
		public	void	Cancel(PlayableDirector director) {
			director.Cancel();
			_isPlay = false;
		}

		private void OnFinishGachaEffect(PlayableDirector director) {
			Debug.Log("OnFinishGachaEffect");
			_isPlay = false;
		}

		public	IEnumerator PlayGachaResult(PlayableDirector director, int rank, GachaEffectData data) {
			_isPlay = true;
			Debug.Log("PlayGachaResult");
			director.playableAsset = AssetBundleManager.LoadAsset<PlayableAsset>(AssetbundleID.GACHA_EFFECT, "Gacha_result_timeline");

			string targetGroup = string.Empty;
			// Ranks inside the character range play the character group. Any other rank plays a
			// rarity-specific group, so rarity 3 gives "AboutJintsu301".
			if (rank >= GachaEffectIndex.HOTOKE_LOWEST && rank <= GachaEffectIndex.HOTOKE_HIGHEST) {
				targetGroup = "AboutCharacter01";
			} else {
				targetGroup = string.Format("AboutJintsu{0}01", data.rarity);
			}
			// Only the track group chosen above is played.
			director.SetPlayTracks(new string[] { targetGroup });
			yield return null;
			director.transform.gameObject.SetActive(true);
			MainThreadDispatcher.StartCoroutine(director.Play(() => { OnFinishGachaEffect(director); }));
        }

        public void DoPlayNewCharacter(PlayableDirector director) {
            Debug.Log("DoPlayNewCharacter");
            _isPlay = true;
            director.playableAsset = AssetBundleManager.LoadAsset<PlayableAsset>(AssetbundleID.GACHA_EFFECT, "timeline_newcharacter");
            MainThreadDispatcher.StartCoroutine(director.Play(() => { OnFinishNewCharacter(director); }));
        }

        private void OnFinishNewCharacter(PlayableDirector director) {
            Debug.Log("OnFinishNewCharacter");
            _isPlay = false;
        }

        /// <summary>
        /// Unlike the other finish callbacks, the one used here also deactivates the director's
        /// GameObject.
        /// </summary>
        public void DoPlaySatoriMode(PlayableDirector director) {
            Debug.Log("DoPlaySatoriMode");
            _isPlay = true;
            director.playableAsset = AssetBundleManager.LoadAsset<PlayableAsset>(AssetbundleID.GACHA_EFFECT, "timeline_satori_mode");
            MainThreadDispatcher.StartCoroutine(director.Play(() => { EndGachaEffect(director); }));
        }

        private void EndGachaEffect(PlayableDirector director)
        {
            director.transform.gameObject.SetActive(false);
            _isPlay = false;
        }

        /// <summary>
        /// On the first call, deserializes the LZ4-compressed MessagePack lottery data from the
        /// gacha effect bundle and caches it. Every call then runs the lottery for the given rank.
        /// </summary>
        public void Lottery(int resultRank) {

			if (lottery == null) {
				TextAsset binaryLottery	 = AssetBundleManager.LoadAsset<TextAsset>(AssetbundleID.GACHA_EFFECT, "GachaEffectLotteryData");
				lottery = MessagePack.LZ4MessagePackSerializer.Deserialize<GachaEffectLotteryData>(binaryLottery.bytes);
			}

			lottery.Lottery(resultRank);
		}

		/// <summary>
		/// Formats one result as a multi-line block, with one line per response field.
		/// </summary>
		private string DebugResponseResult(Brasatia.Protocol.Gacha.ResponseGachaPlayResult item) {
			string debugLog = string.Empty;
			debugLog += "result { \n";
			debugLog += "  item.status = " + item.status + ";\n";
			debugLog += "  item.is_new = " + item.is_new + ";\n";
			debugLog += "  item.serial_id = " + item.serial_id + ";\n";
			debugLog += "  item.object_type = " + item.object_type + ";\n";
			debugLog += "  item.object_id = " + item.object_id + ";\n";
			debugLog += "  item.object_quantity = " + item.object_quantity + ";\n";
			debugLog += "  item.object_data = " + item.object_data + ";\n";
			debugLog += "}\n";

			return debugLog;
		}
	}


	/// <summary>
	/// Serializable table that maps int keys to SpriteRenderers through SimpleColumnPair entries.
	/// </summary>
	[Serializable]
	public class SimpleColumnTable : Serialize.TableBase<int, SpriteRenderer, SimpleColumnPair> {
	}

	[Serializable]
	public class SimpleColumnPair : Serialize.KeyAndValue<int, SpriteRenderer> {
		public SimpleColumnPair(int key, SpriteRenderer value) : base(key, value) {}
	}
}
