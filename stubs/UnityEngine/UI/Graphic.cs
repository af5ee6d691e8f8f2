// Stand-in for UnityEngine.UI.Graphic: the coloured base of Image and Text.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }
}
