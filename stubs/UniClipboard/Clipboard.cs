// Stand-in for the UniClipboard plugin (UniClipboard.Clipboard), written for this project: the member the game calls.
// The text goes to the engine's clipboard (GUIUtility.systemCopyBuffer), which the game's own Common.Util.Clipboard
// editor board also uses.
using UnityEngine;

namespace UniClipboard
{
    public static class Clipboard
    {
        public static string Text
        {
            get { return GUIUtility.systemCopyBuffer; }
            set { GUIUtility.systemCopyBuffer = value; }
        }
    }
}
