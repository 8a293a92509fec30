/*
 * Spins this object about its local z axis every frame at 1057 degrees per second.
 */
using UnityEngine;

public class CarTires : MonoBehaviour 
{
	private Transform _transform;

	void Start()
	{
		_transform = transform;
	}

	void Update () 
	{
		// The negative sign spins it clockwise, and smoothed delta time evens out frame jitter.
		_transform.Rotate(0.0f, 0.0f, - Time.smoothDeltaTime * 1057.0f);
	}
}
