/*
 * Plays a short squash-and-return scale tween on this GameObject each time the Button on the same
 * GameObject is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimatedButton : MonoBehaviour
{
    private Button _button;
    [SerializeField] private LeanTweenType _tweenType = LeanTweenType.easeInBack;
    [SerializeField] private float _time = 0.1f;

    private void Awake()
    {
        _button = GetComponent<Button>();
        if (_button == null)
        {
            Debug.LogError("No button attached to this gameobject " + name);
            return;
        }
        _button.onClick.AddListener(HandleButtonClick);
    }

    private void HandleButtonClick()
    {
        // The scale is reset to one first, so each click starts its tween from full size.
        transform.localScale = Vector3.one;
        // Shrinks to 85% over _time seconds with the chosen ease, then ping-pongs back once.
        LeanTween.scale(gameObject, Vector3.one * 0.85f, _time).setEase(_tweenType).setLoopPingPong(1);
    }
}
