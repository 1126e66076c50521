/*
 * Holds one save slot's data, chiefly a dictionary of CharacterSlotData by character id.
 * OnBeforeSerialize flattens that dictionary into dataValues, and OnAfterDeserialize rebuilds it
 * from each entry's primary key. Initialize runs the static Initializer hook if one is set;
 * UserDataManager calls it only for a newly created slot, not for one loaded from disk.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CalbeTia.NovelEngine.Data
{
    /// <summary>
    /// UserDataGameData
    /// </summary>
	[Serializable]
	public class GameData : ISerializationCallbackReceiver
    {
        public static Action<GameData> Initializer = null;

        /// <summary>
        /// ゲームデータ用スロット番号(0～9)
        /// </summary>
        public int slot;
        /// <summary>
        /// 最後にプレイしたキャラクターID
        /// </summary>
		public int latestCharId;
		/// <summary>
		/// 親密度
		/// </summary>
		public int friendly = 0;
        /// <summary>
        /// 最後に保存した時刻
        /// </summary>
        public long lastSavedTime;
        		
		public Dictionary<int, CharacterSlotData> character;

		public GameData(int slot)
		{
			this.slot = slot;
			latestCharId = 0;
			character = new Dictionary<int, CharacterSlotData>();
        }

        public void Initialize()
        {
            if(Initializer != null)
            {
                Initializer(this);
            }
        }

		public CharacterSlotData Character(int charId)
		{
            // Unlike StoryData.Scenario and CharacterSlotData.Story, this does not create a
            // missing entry, so slots must be added to character first.
            if(!character.ContainsKey(charId))
            {
                throw new Exception(string.Format("not found character data. charId={0}", charId));
            }

			return character[charId];
		}

		// Dictionary<,>はSerializableじゃないので変換して管理
		[SerializeField]
		private List<CharacterSlotData> dataValues;

		public void OnBeforeSerialize()
		{
			dataValues = SerializableScenarioData.ToSerializable(character);
		}

		public void OnAfterDeserialize()
		{
			character = SerializableScenarioData.FromDeserializable<int, CharacterSlotData>(dataValues);
		}
	}
}
