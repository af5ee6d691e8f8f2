/*
 * Gives the speed button a squash-and-settle bounce. Each press cancels the running tween, jumps
 * to _bounceScale, and eases back over 0.3s to the scale recorded in Start.
 */
using UnityEngine;

public class SpeedButtonBounce : MonoBehaviour {
	public GameObject button;

	private Vector3 _defaultScale;

	public Vector3 _bounceScale;
	private int _tweenId;

	void Start () {
		_defaultScale = button.transform.localScale;
	}

	public void Bounce() {
		LeanTween.cancel(_tweenId);
		button.transform.localScale = _bounceScale;
		_tweenId = LeanTween.scale(button, _defaultScale, 0.3f).setEase(LeanTweenType.easeOutBack).id;
	}
}
