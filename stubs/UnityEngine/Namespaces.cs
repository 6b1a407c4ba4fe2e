// Stand-in for the Unity engine: namespaces the game's scripts name only in `using` lines.
// A namespace exists for other assemblies only through a type in it, hence the internal placeholders.
namespace UnityEngine.AI { internal static class Placeholder { } }
namespace UnityEngine.Rendering { internal static class Placeholder { } }
namespace UnityEngine.EventSystems { internal static class Placeholder { } }
