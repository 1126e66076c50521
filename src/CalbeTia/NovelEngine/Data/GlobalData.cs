/*
 * Holds data shared by all save slots: user names, volumes, text speed, languages, acquired goods
 * keyed by id, per-character global data keyed by id, and the identity provider. The constructor
 * sets empty names, zero volumes and speed, English for all three languages and empty
 * dictionaries; Initialize then lets the static Initializer hook adjust a fresh instance. Both
 * dictionaries are copied into lists before Unity serializes the object and are rebuilt from those
 * lists afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CalbeTia.NovelEngine.Data
{
    /// <summary>
    /// UserDataGlobalData
    /// </summary>
    [Serializable]
    public class GlobalData : ISerializationCallbackReceiver
    {
        /// <summary>
        /// Optional static hook applied by Initialize; while it is null, a new GlobalData keeps the
        /// constructor defaults.
        /// </summary>
        public static Action<GlobalData> Initializer = null;

        /// <summary>
		/// ユーザー名
		/// </summary>
		public string userName;

        /// <summary>
        /// 姓
        /// </summary>
        public string surName;
        /// <summary>
        /// 名
        /// </summary>
        public string nickName;
        
        /// <summary>
        /// BGM音量
        /// </summary>
        public float bgmVolume;
        /// <summary>
        /// SE音量
        /// </summary>
        public float seVolume;
        /// <summary>
        /// Voice音量
        /// </summary>
        public float voiceVolume;
        /// <summary>
        /// テキスト送り
        /// </summary>
        public float textSpeed;
        
        /// <summary>
        /// メイン言語
        /// </summary>
        public SystemLanguage mainLanguage;
        /// <summary>
        /// サブ言語
        /// </summary>
        public SystemLanguage subLanguage;
        /// <summary>
        /// 現在の言語
        /// </summary>
        public SystemLanguage currentLanguage;
        
		/// <summary>
		/// アイテムリスト
		/// </summary>
		public Dictionary<string, GoodsData> goods;
		
		public Dictionary<int, CharacterGlobalData> character;

        public IdentityProviders identityProvider;

        public GlobalData()
		{
			userName = string.Empty;
			surName = string.Empty;
			nickName = string.Empty;
			bgmVolume = 0;
			seVolume = 0;
			voiceVolume = 0;
			textSpeed = 0;
			mainLanguage = SystemLanguage.English;
			subLanguage = SystemLanguage.English;
			currentLanguage = SystemLanguage.English;

			goods = new Dictionary<string, GoodsData>();
			character = new Dictionary<int, CharacterGlobalData>();
			identityProvider = IdentityProviders.None;
		}

        public void Initialize()
        {
            if (Initializer != null)
            {
                Initializer(this);
            }
        }
        public void AddGoods(string id)
        {
            // An id that is already present is ignored, so the stored GoodsData keeps the
            // timestamp of the first AddGoods call for that id.
            if (goods.ContainsKey(id))
            {
                return;
            }

            GoodsData gd = new GoodsData(id);
            goods.Add(id, gd);
        }
		// Dictionary<,>はSerializableじゃないので変換して管理
		[SerializeField]
		private List<CharacterGlobalData> characterValues;
		[SerializeField]
		private List<GoodsData> goodsValues;

		public void OnBeforeSerialize()
		{
			characterValues = SerializableScenarioData.ToSerializable(character);
			goodsValues = SerializableScenarioData.ToSerializable(goods);
		}

		public void OnAfterDeserialize()
		{
			// Each dictionary is restored from the list written by OnBeforeSerialize, keyed by
			// charId and by goods id respectively.
			character = SerializableScenarioData.FromDeserializable<int, CharacterGlobalData>(characterValues);
			goods = SerializableScenarioData.FromDeserializable<string, GoodsData>(goodsValues);
		}
	}
}
