// Stand-in for TextMesh Pro: TextMeshProUGUI keeps its text and colour (nothing is drawn; the host reads text).
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text = string.Empty;
        public Color color = Color.white;

        public void SetText(string sourceText) { text = sourceText; }
    }
}
