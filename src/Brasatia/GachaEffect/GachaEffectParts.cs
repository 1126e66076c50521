/*
 * Fills the sprites, texts and voice ids of a gacha reveal scene from GachaEffectData, and plays
 * its voices and sound effects. SetGachaEffectParts is the main entry point. It writes the shared
 * type sprite, cut-ins and name plate, branches on the object type to fill either the character
 * portrait, line and introduction or one of three equipment renderers, and records that type in
 * _type. The voice methods read that stored state later, so PlayHotokeVoice and StopHotokeVoice
 * act only once a character has been set. SetGachaSimpleResult marks slots of a results table, and
 * HideResultTextures and SetIntroductionVisible fade or toggle the displayed parts.
 */
namespace Brasatia.GachaEffect
{
    using CalbeTia;
    using CalbeTia.Sound;
    using CodeStage.AntiCheat.ObscuredTypes;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

	public class GachaEffectParts : MonoBehaviour
	{
        [SerializeField]
        Sprite _hotokeSimpleIcon = default; // 仏簡易アイコン

        [SerializeField]
        Sprite _jintsuSimpleIcon = default; // 人通簡易アイコン
        [SerializeField]
        SimpleColumnTable _simpleColumns = default; // ガチャ結果
        [SerializeField]
		SpriteRenderer _namePlate = default; // 仏のネームプレート
		[SerializeField]
		SpriteRenderer _hotokeType = default; // 仏のタイプ
		[SerializeField]
		SpriteRenderer _hotokePortrait = default; // 仏のポートレート
		[SerializeField]
		SpriteRenderer _textbox = default; // テキストボックス背景
		[SerializeField]
		GameObject _rarityIcon = default; // レアリティアイコン
		[SerializeField]
		Text _hotokeSerif = default; // 仏のセリフ
        /// <summary>
        /// Not serialized. It is filled by SetGachaEffectParts or SetHotokeEffectParts and is only
        /// played or stopped while _type is CHARACTER.
        /// </summary>
        SoundID _hotokeSerifVo; // 仏のセリフ

		[SerializeField]
		Text _hotokeDescription = default; // 説明文
		[SerializeField]
		SpriteRenderer _hotokeCutinL = default; // カットイン
		[SerializeField]
		SpriteRenderer _hotokeCutinR_tall = default; // カットイン(袈咬未液邪)
		[SerializeField]
		SpriteRenderer _hotokeCutinR_small = default; // カットイン(袈咬未液邪)
		[SerializeField]
		SpriteRenderer _introductionBackSprite = default; // 登場:背景
		[SerializeField]
		SpriteRenderer _introductionNameSprite = default; // 登場:名前
		[SerializeField]
		Text _introductionText = default; // 登場:台詞
		[SerializeField]
		SpriteRenderer _equipIcon = default; // 人通アイコン
		[SerializeField]
		SpriteRenderer _equipChara = default; // 人通キャラ
		[SerializeField]
		SpriteRenderer _equipStill = default; // 人通静止

		[SerializeField]
		SpriteRenderer _cutinImg_1 = default;
        SoundID _cutinVo_1;

		[SerializeField]
		SpriteRenderer _cutinImg_2 = default;
        SoundID _cutinVo_2;

        /// <summary>
        /// Holds the type of the last data passed to SetGachaEffectParts. Object types other than
        /// character or equipment leave it unchanged, and it starts at the enum's zero value.
        /// </summary>
        ObjectType _type;

        /// <summary>
        /// ガチャシーンシンプル
        /// </summary>
        /// <param name="effects"></param>
        public void SetGachaSimpleResult(Dictionary<int, GachaEffectData> effects)
        {
            // Each entry's count is used directly as the slot index into the table, so counts must
            // lie within the table's range. Entries of any other object type leave their slot
            // untouched.
            foreach (var data in effects.Values)
            {
                if (data.objectType == ObjectType.CHARACTER)
                {
                    _simpleColumns.GetTable()[data.count].sprite = _hotokeSimpleIcon;
                }
                else if (data.objectType == ObjectType.EQUIPMENT)
                {
                    _simpleColumns.GetTable()[data.count].sprite = _jintsuSimpleIcon;
                }
            }
        }
        /// <summary>
        /// ガチャ演出のパーツをセットする
        /// </summary>
        /// <param name="data"></param>
        public void SetGachaEffectParts(GachaEffectData data)
		{
			// 仏、人通共通の素材
			_hotokeType.sprite = data.hotokeTypeSprite;
			
			switch(data.objectType)
			{
				case ObjectType.CHARACTER: // 仏データセット
					{
                        _hotokePortrait.sprite = data.resultSprite;
						_hotokeSerif.text = data.serif;
						_hotokeSerifVo = data.serifVo;
						// Only rarity 5 characters get their portrait copied into the cut-in
						// renderers.
						if (data.rarity == 5)
						{
							SetHotokeCutin(data.hotokeId, data.resultSprite);
						}
						// The introduction name and text are written only for new characters, so
						// for a repeat the earlier values stay in place.
						if (data.isNew)
						{
							_introductionNameSprite.sprite = data.introductionNameSprite;
							_introductionText.text = data.introductionText;
						}
                        _type = ObjectType.CHARACTER;
                    }
					break;
				case ObjectType.EQUIPMENT: // 人通データセット
					{
						// These checks run in order. A hotokeId of 0 or below uses the icon
						// renderer; otherwise a rarity above 3 uses the still; otherwise the
						// character renderer is used. For example, hotokeId 7 with rarity 4 picks
						// the still, and hotokeId 7 with rarity 3 picks the character sprite.
						if (data.hotokeId <= 0) // 誰にも装備されていない人通
						{
							SetEquipIconSprite(data.resultSprite);
						}
						else if (3 < data.rarity) // 静止画
						{
							SetEquipStillSprite(data.resultSprite);
						}
						else if (0 < data.hotokeId) // 仏チョイス
						{
							SetEquipCharaSprite(data.resultSprite);
						}
                        _type = ObjectType.EQUIPMENT;
                    }
					break;
			}
			// The cut-in data and the name plate are set for both object types, after the branch.
			SetCutin_1_Data(data.cutinChara_1, data.cutinCharaVoice_1);
			SetCutin_2_Data(data.cutinChara_2, data.cutinCharaVoice_2);
			_namePlate.sprite = data.namePlate;
		}
		
		/// <summary>
		/// Sets the character parts directly without GachaEffectData. It does not touch _type, so
		/// PlayHotokeVoice plays this voice only if an earlier SetGachaEffectParts call left _type
		/// as CHARACTER.
		/// </summary>
		public void SetHotokeEffectParts(Sprite hotokeType, Sprite plate, Sprite portrait, string serif, SoundID voice)
		{
			// データセット
			_namePlate.sprite = plate;
			_hotokeType.sprite = hotokeType;
			_hotokePortrait.sprite = portrait;
			_hotokeSerif.text = serif;
			_hotokeSerifVo = voice;
		}

		public void SetHotokeCutin(int hotokeId, Sprite sprite)
		{
			// Ids 29 and 11 put the sprite on the small right renderer and hide the tall one;
			// every other id does the reverse. Either way exactly one right renderer is active
			// after the call.
			switch(hotokeId)
			{
				case 29: // 袈咬未液邪
				case 11: // 袈咬未液邪
					{
						_hotokeCutinR_small.sprite = sprite;
						_hotokeCutinR_tall.gameObject.SetActive(false);
						_hotokeCutinR_small.gameObject.SetActive(true);
					}
					break 			;
				default:
					{
						_hotokeCutinR_tall.sprite = sprite;
						_hotokeCutinR_tall.gameObject.SetActive(true);
						_hotokeCutinR_small.gameObject.SetActive(false);
					}
					break;
			}
            	// The left cut-in gets the same sprite whatever the id.
            	_hotokeCutinL.sprite = sprite;;
		}
		
		public void SetEquipIconSprite(Sprite equip)
		{
			_equipIcon.sprite = equip;
		}
		
		public void SetEquipCharaSprite(Sprite equip)
		{
			_equipChara.sprite = equip;
		}
		
		public void SetEquipStillSprite(Sprite equip)
		{
			_equipStill.sprite = equip;
		}

		public void SetCutin_1_Data(Sprite cutin, SoundID voice)
		{
			_cutinImg_1.sprite = cutin;
			_cutinVo_1 = voice;
		}
			
		public void SetCutin_2_Data(Sprite cutin, SoundID voice)
		{
			_cutinImg_2.sprite = cutin;
			_cutinVo_2 = voice;
		}

		public void PlayHotokeVoice()
		{
            if (_type == ObjectType.CHARACTER)
            {
                SoundManager.Play(_hotokeSerifVo);
            }
		}
		
		public void StopHotokeVoice()
		{
            if (_type == ObjectType.CHARACTER)
            {
                SoundManager.Stop(_hotokeSerifVo);
            }
        }
		
		/// <summary>
		/// Sets alpha to 0 on each listed renderer and text while keeping its RGB values, which
		/// hides them without deactivating their objects. Every child of _rarityIcon must carry a
		/// SpriteRenderer, because the GetComponent result is used without a check.
		/// </summary>
		public void HideResultTextures()
		{
			var alpha = _hotokePortrait.color;
			alpha.a = 0;
			_hotokePortrait.color = alpha;
			var alpha_textbox = _textbox.color;
			alpha_textbox.a = 0;
			_textbox.color = alpha_textbox;
			var alpha_name = _namePlate.color;
			alpha_name.a = 0;
			_namePlate.color = alpha_name;
			for(var i = 0; i < _rarityIcon.transform.childCount; i++)
			{
				var alpha_rarity = _rarityIcon.transform.GetChild(i).GetComponent<SpriteRenderer>().color;
				alpha_rarity.a = 0;
				_rarityIcon.transform.GetChild(i).GetComponent<SpriteRenderer>().color = alpha_rarity;
			}
			var alpha_equip = _equipChara.color;
			alpha_equip.a = 0;
			_equipChara.color = alpha_equip;
			
			var simpleText_1 = _hotokeSerif.color;
			simpleText_1.a = 0;
			_hotokeSerif.color = simpleText_1;
            var simpleText_2 = _introductionText.color;
            simpleText_2.a = 0;
            _introductionText.color = simpleText_2;


            var alpha_EquipStill = _equipStill.color;
			alpha_EquipStill.a = 0;
			_equipStill.color = alpha_EquipStill;
		}
		
		public void PlayCutin_1_Voice()
		{
            SoundManager.Play(_cutinVo_1);
		}
		
		public void PlayCutin_2_Voice()
		{
            SoundManager.Play(_cutinVo_2);
		}
		
		public void PlayCutin_Syakanyorai_Voice()
		{
            // Plays a fixed common voice built from chara id 6 instead of either stored cut-in
            // voice.
            SoundManager.Play(SoundConfigure.GetCommonVoiceId(6, VoiceId.ID_08301_GACHA_CUTIN));
		}
		
		public void PlayLightning_SE()
		{
            SoundConfigure.Play(SeId.ID_00051_LIGHTNING);
		}
		
		public void PlayShootingStar_SE()
		{
            SoundConfigure.Play(SeId.ID_00052_SHOOTING_STAR);
		}
		
		public void PlayBuddahS_SE()
		{
            SoundConfigure.Play(SeId.ID_00053_BUDDAH_S);
		}
		
		public void PlayBuddahM_SE()
		{
            SoundConfigure.Play(SeId.ID_00054_BUDDAH_M);
		}
		
		public void PlayBuddahL_SE()
		{
            SoundConfigure.Play(SeId.ID_00055_BUDDAH_L);
		}
		
		public void PlaySD_In_SE()
		{
            SoundConfigure.Play(SeId.ID_00056_SD_IN);
		}
		
		public void PlaySD_Fall_SE()
		{
            SoundConfigure.Play(SeId.ID_00057_SD_FALL);
        }
		
		public void Play_ItemGet_SE()
		{
			SoundConfigure.Play(SeId.ID_00006_ITEM_GET);
		}

		/// <summary>
		/// 登場情報の表示・非表示
		/// </summary>
		/// <param name="visible"></param>
		public void SetIntroductionVisible(bool visible)
		{
			// The portrait is toggled together with the introduction parts, so hiding the
			// introduction hides the portrait as well.
			_hotokePortrait.gameObject.SetActive(visible);
			_introductionBackSprite.gameObject.SetActive(visible);
			_introductionNameSprite.gameObject.SetActive(visible);
			_introductionText.gameObject.SetActive(visible);
		}
    }
}
