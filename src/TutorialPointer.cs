/*
 * Animates a tutorial hand that fades in after 3s and slides back and forth by _offset along x
 * until hidden, after which it fades out and deactivates its object. Init must run before Show,
 * since Show resets the hand to the position Init recorded.
 */
using UnityEngine;

public class TutorialPointer : MonoBehaviour {

    [SerializeField]
    private RectTransform _handImage;
    public float _offset;
    public float _speed;

    private Vector3 _toPosition;
    private Vector3 _defaultPosition;


    public void Init() {
        _defaultPosition = _handImage.transform.position;
    }

    public void Show() {
    	gameObject.SetActive(true);
        // Cancelling first stops the ping-pong from an earlier Show, which otherwise loops without
        // end.
        LeanTween.cancel(_handImage.gameObject);
        _handImage.transform.position = _defaultPosition;

        _toPosition = _handImage.transform.localPosition;
        _toPosition.x -= _offset;
        LeanTween.alpha(_handImage, 1, 0.5f).setDelay(3f);
        LeanTween.moveLocal(_handImage.gameObject, _toPosition, _speed).setLoopPingPong(-1).setEase(LeanTweenType.easeInOutSine);
    }

    public void Hide() {
        LeanTween.alpha(_handImage, 0, 0.5f).setOnComplete(AlphaTweenComplete);
    }

    public void AlphaTweenComplete() {
        gameObject.SetActive(false);
    }
}
