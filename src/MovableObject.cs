/*
 * Gives a mover the transform, a visible distance and an out-of-view handler.
 */
using UnityEngine;

public interface MovableObject
{
	Transform GetTransform();
	float GetVisibleDistance();
	void HandleOutOfView();
}
