// Stand-in for the Mimerio library (Mimerio.Misc), written for this project: the game imports the namespace
// but uses none of its members. A namespace exists only if a type is declared in it, so it holds one
// internal placeholder class.
namespace Mimerio.Misc { internal static class NamespacePlaceholder { } }
