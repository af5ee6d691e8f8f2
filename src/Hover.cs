/*
 * Bobs the object along a fixed axis: a looping timer gives a 0 to 1 fraction of the cycle, the
 * curve maps it, and that value times the distance sets the local position.
 */
using UnityEngine;

public class Hover : MonoBehaviour
{
    [Header("Hover")]
    [SerializeField]
    AnimationCurve _hoverCurve;
    [SerializeField]
    float _hoverCycleDuration;
    [SerializeField]
    float _hoverDistance = 1.0f;
    [SerializeField]
    Vector3 _axis;

    float _hoverTimer;

    private void Update()
    {
        _hoverTimer += Time.deltaTime;

        if(_hoverTimer >= _hoverCycleDuration)
        {
            _hoverTimer = 0.0f;
        }

        // Example: with a 2 s cycle and 0.5 s elapsed, the curve is read at 0.25.
        float cyclePosition = _hoverTimer / _hoverCycleDuration;
        float curveValue = _hoverCurve.Evaluate(cyclePosition);

        float positionValue = curveValue * _hoverDistance;

        transform.localPosition = _axis * positionValue;
    }
}
