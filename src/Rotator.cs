/*
 * Spins the object about _axis at _speed degrees per second while Rotate is set. It can start at a
 * random angle each time it is enabled.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {

	public bool Rotate;
	public bool UseUnscaledDeltaTime;
	[SerializeField] Vector3 _axis;
	[SerializeField] float _speed = 10;
	public bool StartWithRandomRotation = true;
	
	void OnEnable()
	{
		if(StartWithRandomRotation)
		{
			transform.localRotation = Quaternion.AngleAxis(Random.Range(0.0f, 360.0f), _axis);
		}
	}

	void Update () 
	{
		if ( Rotate )
		{
			if(UseUnscaledDeltaTime)
			{
				// Unscaled time keeps it spinning when the time scale is zero.
				transform.Rotate(_axis, _speed * Time.unscaledDeltaTime);
			}
			else
			{
				transform.Rotate(_axis, _speed * Time.deltaTime);
			}
		}
	}
}
