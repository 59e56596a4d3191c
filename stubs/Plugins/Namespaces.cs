// Stand-ins for plug-in namespaces that the game names only in using directives
// (xasset, the Unity Android plug-in, uGUI, and the native plug-ins' own); nothing in them is used.
namespace libx { class Namespace { } }
namespace com.unity3d.plugin { class Namespace { } }
namespace GoRoad.Logic { class Namespace { } }
namespace GoRoad.View { class Namespace { } }
namespace Com.Garritor.Util { class Namespace { } }
namespace config { class Namespace { } }
namespace UnityEngine.UI { class Namespace { } }
