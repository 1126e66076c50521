/*
 * Holds references to a quest detail screen's return, decision, name and party-select widgets.
 */
using CalbeTia;
using UnityEngine.UI;

namespace Brasatia.Quest
{
	public class QuestDetailView
	{
		public Button returnButton;
		public Button decisionButton;
		public Text questName;
		public PartySlectController partySelectController;
	}
}
