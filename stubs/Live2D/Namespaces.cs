// Stand-in for the Live2D Cubism SDK: namespaces the game imports without using any of their members.
// A namespace exists only if a type is declared in it, so each holds one internal placeholder class.
// (Live2D.Cubism.Core is declared by the game's own src/Live2D/Cubism/Core/ICubismTask.cs.)
namespace Live2D.Cubism.Framework { internal static class NamespacePlaceholder { } }
namespace Live2D.Cubism.Framework.Exporting { internal static class NamespacePlaceholder { } }
namespace Live2D.Cubism.Framework.Json { internal static class NamespacePlaceholder { } }
namespace Live2D.Cubism.Framework.Pose { internal static class NamespacePlaceholder { } }
namespace Live2D.Cubism.Framework.UserData { internal static class NamespacePlaceholder { } }
