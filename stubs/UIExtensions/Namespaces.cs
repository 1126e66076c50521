// Stand-in for Unity UI Extensions (UnityEngine.UI.Extensions), written for this project: the game imports
// the namespace but uses none of its members. A namespace exists only if a type is declared in it, so it
// holds one internal placeholder class.
namespace UnityEngine.UI.Extensions { internal static class NamespacePlaceholder { } }
