/*
 * Holds one character's progress inside a save slot: a dictionary of stories by story id, plus
 * plain storyId, scenarioId and line fields. Story creates a missing StoryData on first access
 * instead of failing. The overall status is aggregated from the stories through
 * UserScenarioDataUtil. The serialization callbacks mirror the dictionary into storyValues and
 * rebuild it from there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CalbeTia.NovelEngine.Data
{
	[Serializable]
	public class CharacterSlotData : ISerializableScenarioData<int>, IScenarioProgress, ISerializationCallbackReceiver
	{
		public int charId;
        public Dictionary<int, StoryData> story;
        public int storyId;
        public int scenarioId;
        public int line;
        public CharacterSlotData(int charId)
		{
			this.charId = charId;
            story = new Dictionary<int, StoryData>();
		}

        public StoryData Story(int storyId)
        {
            if (!story.ContainsKey(storyId))
            {
                story.Add(storyId, new StoryData(charId , storyId));
            }
            return story[storyId];
        }
		public int GetPrimaryKey()
		{
			return charId;
		}

		public ScenarioProgress GetProgressStatus()
		{
			return UserScenarioDataUtil.GetProgressStatus(story);
		}

		[SerializeField]
		private List<StoryData> storyValues;

		public void OnBeforeSerialize()
		{
			storyValues = SerializableScenarioData.ToSerializable(story);
		}

		public void OnAfterDeserialize()
		{
			story = SerializableScenarioData.FromDeserializable<int, StoryData>(storyValues);
		}
	}
}
