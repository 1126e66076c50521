// Stand-in for CodeStage Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes), written for this project:
// the game imports the namespace but uses none of its members. A namespace exists only if a type is declared
// in it, so it holds one internal placeholder class.
namespace CodeStage.AntiCheat.ObscuredTypes { internal static class NamespacePlaceholder { } }
