// Stand-in for DOTween (DG.Tweening, DG.Tweening.Core), written for this project: the game imports these
// namespaces but uses none of their members. A namespace exists only if a type is declared in it, so each
// holds one internal placeholder class.
namespace DG.Tweening { internal static class NamespacePlaceholder { } }
namespace DG.Tweening.Core { internal static class NamespacePlaceholder { } }
