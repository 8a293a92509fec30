using UnityEngine;
using UnityEngine.SceneManagement;

public class CityCar : MonoBehaviour
{
	public Transform targetTransform;
	public static CityCar instance = null;
	
	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	bool goToEnd;
	float goToEndTimer;
	Vector3 originalEndPosition = Vector3.zero;
	Vector3 endTargetPosition;
	float goToEndDuration;
	
	/// <summary>
	/// Moves the car from where it is to the sun's x and z, at the car's own height, over
	/// durationUntilEnd seconds. Vector3.Lerp clamps, so it stops at the end.
	/// </summary>
	public void GoToEndPosition(float durationUntilEnd)
	{
		goToEndDuration = durationUntilEnd;
		
		originalEndPosition = transform.position;
		endTargetPosition = CitySun.instance.transform.position;
		endTargetPosition.y = transform.position.y;
		goToEnd = true;

	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!goToEnd)
		{
			// targetTransform has to be set before the first Update; City sets it right after
			// instantiating. The car follows on x and z and keeps its own height.
			Vector3 equiPositionPoint = targetTransform.position;
			equiPositionPoint.y = transform.position.y;

			transform.position = Vector3.Lerp(transform.position, equiPositionPoint,
			                                  Time.smoothDeltaTime * 7f);
		}
		else 
		{
			goToEndTimer += Time.deltaTime;
			float lerpValue = goToEndTimer / goToEndDuration;
			transform.position = Vector3.Lerp(originalEndPosition, endTargetPosition, lerpValue);
		}
		
	}
}
