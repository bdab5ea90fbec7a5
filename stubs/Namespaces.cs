// Stand-in anchors for namespaces the game imports but takes nothing from: one internal type each makes `using X;` compile.
namespace UnityEngine.Rendering { internal static class NamespaceAnchor { } }
namespace UnityEngine.Serialization { internal static class NamespaceAnchor { } }
namespace UnityEngine.SocialPlatforms.Impl { internal static class NamespaceAnchor { } }
namespace Unity.Notifications.Android { internal static class NamespaceAnchor { } }
namespace Deform { internal static class NamespaceAnchor { } }
namespace zaldevex.feed { internal static class NamespaceAnchor { } }
namespace EventUtils { internal static class NamespaceAnchor { } }
namespace ExcelConfig { internal static class NamespaceAnchor { } }
