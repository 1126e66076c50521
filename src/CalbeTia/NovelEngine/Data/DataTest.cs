using System.IO;

namespace CalbeTia.NovelEngine.Data
{
	static class DataTest
	{
		private static void Write(string s)
		{
			string file = "D:\\workspace\\output.log";
			File.AppendAllText(file, s + "\n");
		}

		public static void DoTest()
		{
			UnityEngine.Debug.unityLogger.Log("@@@ debug");
			GameData data = new GameData(1);
			data.character.Add(1, new CharacterSlotData(1));
			data.character.Add(2, new CharacterSlotData(2));
			data.character.Add(3, new CharacterSlotData(3));

			// This works only because slot 1 was added above; Character throws for an unknown id.
			CharacterSlotData c1 = data.Character(1);
			StoryData s1c1 = c1.Story(1);
			ScenarioData d1s1c1 = s1c1.Scenario(1);
			ScenarioData d2s1c1 = s1c1.Scenario(2);

			d1s1c1.AddReadLine(1);
			d1s1c1.AddReadLine(2);
			d1s1c1.AddReadLine(3);
			d1s1c1.status = ScenarioProgress.COMPLETE;
			d2s1c1.AddReadLine(1);
			d2s1c1.AddReadLine(2);
			d2s1c1.status = ScenarioProgress.OPEN;

			string str = UnityEngine.JsonUtility.ToJson(data);
			Write(str);
		}
	}
}
