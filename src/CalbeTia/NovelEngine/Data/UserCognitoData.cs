/*
 * Serializable pair of one global-data string and a list of game-data strings.
 */
using System;
using System.Collections.Generic;

namespace CalbeTia.NovelEngine.Data
{
	[Serializable]
	public class UserCognitoData
	{
		public string globalData;
		public List<string> gameData = new List<string>();
	}
}
