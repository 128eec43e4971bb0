// Stand-in for Unity's UnityEngine.SceneManagement and UnityEngine.Networking namespaces, which the game names in `using` only.
namespace UnityEngine.SceneManagement
{
    internal static class Placeholder
    {
    }
}

namespace UnityEngine.Networking
{
    internal static class Placeholder
    {
    }
}
