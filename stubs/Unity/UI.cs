// Stand-in for the Unity engine: the UnityEngine.UI namespace, so that `using UnityEngine.UI;`
// compiles. The scripts use no member of it (their UI is NGUI).
namespace UnityEngine.UI
{
    internal static class Placeholder
    {
    }
}
