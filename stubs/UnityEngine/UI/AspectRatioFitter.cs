// Stand-in for UnityEngine.UI.AspectRatioFitter (holds its settings; no layout).
namespace UnityEngine.UI
{
    public class AspectRatioFitter : MonoBehaviour
    {
        public enum AspectMode { HeightControlsWidth }
        public AspectMode aspectMode;
        public float aspectRatio = 1f;
    }
}
