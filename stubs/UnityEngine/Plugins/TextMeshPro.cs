// Stand-in for the TextMesh Pro plug-in (TMPro.TextMeshPro): text kept, nothing drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text = "";
    }
}
