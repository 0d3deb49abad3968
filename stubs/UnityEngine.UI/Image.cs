// Stand-in for Unity UI (uGUI) Image: sprite and colour kept as data, nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
