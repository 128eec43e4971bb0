// Stand-in for Unity's UnityEngine.UI.InputField (the engine can't be had here); the host or a test types in it.
namespace UnityEngine.UI
{
    public class InputField : MonoBehaviour
    {
        public string text = "";
    }
}
