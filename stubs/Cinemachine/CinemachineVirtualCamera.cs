// Stand-in for Cinemachine's virtual camera: a plain behaviour switched on and off by the game.
namespace Cinemachine
{
    public class CinemachineVirtualCamera : UnityEngine.MonoBehaviour { }
}
