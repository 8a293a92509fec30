/*
 * Moves an object along x relative to the main camera. Each frame it eases toward 50 units left of
 * the camera, and every lifeDuration seconds it snaps to 100 units right of the camera, or it is
 * destroyed if KillWhenDone was called.
 */
using UnityEngine;
using System.Collections.Generic;

public class CityWireFrameFlash : MonoBehaviour 
{
	public static List<CityWireFrameFlash> allCityWireFrameFlash;

	Transform _transform;
	Transform targetTransform;
	float lifeTimer = 0;
	
	float lifeDuration = 5;
	bool killWhenDone = false;
	void Awake () 
	{
		if (allCityWireFrameFlash == null) {
			allCityWireFrameFlash = new List<CityWireFrameFlash>();
		}
		allCityWireFrameFlash.Add(this);

		_transform = transform;
		targetTransform = Camera.main.transform;
	}

	void Start () 
	{
	
	}

	void OnDestroy ()
	{
		allCityWireFrameFlash.Remove(this);
	}

	public void SetStartPosition(Vector3 startPosition){
		_transform.position = startPosition;
	}

	public void KillWhenDone(){
		killWhenDone = true;
	}

	void Update () 
	{
		Vector3 target = _transform.position;
		target.x = targetTransform.position.x - 50;
		// The Lerp factor is a small fraction of the gap per frame, so the object closes in
		// gradually and does not reach the target.
		_transform.position = Vector3.Lerp(_transform.position,target,Time.smoothDeltaTime * 0.5f);
		lifeTimer += Time.deltaTime;
		// Every lifeDuration seconds the flash jumps to 100 units ahead of the camera and
		// drifts back.
		if(lifeTimer > lifeDuration)
		{
			if(killWhenDone){
				Destroy(gameObject);
			}

			lifeTimer = 0;
			target.x = targetTransform.position.x + 100;
			_transform.position = target;
		}
	}
}
