// Stand-in for the Arbor state machine asset (Arbor), written for this project: the game imports the
// namespace but uses none of its members. A namespace exists only if a type is declared in it, so it holds
// one internal placeholder class.
namespace Arbor { internal static class NamespacePlaceholder { } }
