// Stand-in for ZString (Cysharp.Text), written for this project: the game imports the namespace
// but uses none of its members. A namespace exists only if a type is declared in it, so it holds one
// internal placeholder class.
namespace Cysharp.Text { internal static class NamespacePlaceholder { } }
