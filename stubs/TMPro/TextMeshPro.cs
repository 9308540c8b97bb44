// Stand-in for TextMesh Pro (TMPro): text components and the font asset, with no rendering.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class TextMeshProFont : ScriptableObject
    {
    }

    public class TextMeshProTextInput : MonoBehaviour
    {
        public string Text = "";
    }
}
