/*
 * On each enable, snaps itself to the local origin at zero scale, then tweens the target object up
 * by _yDestination with an overshooting ease while scaling it to full size, both over 0.4 s.
 */
using UnityEngine;

public class PopwerupEffect : MonoBehaviour
{
    [SerializeField]
    GameObject _objectToAnimate;

    [SerializeField]
    float _yDestination = 5f;

    private void OnEnable()
    {
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.zero;

        Vector3 targetLocalPosition = transform.localPosition + (Vector3.up * _yDestination);
        LeanTween.moveLocal(_objectToAnimate, targetLocalPosition, 0.4f).
            setEaseOutBack(); 
        LeanTween.scale(_objectToAnimate, Vector3.one, 0.4f);
    }

}
