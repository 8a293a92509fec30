/*
 * Swings the object's x rotation back and forth between 10 and -50 degrees, one leg every
 * timerLegacy seconds, keeping the y and z angles read in Start. The first leg starts from the
 * current x angle, which DeltaAngle puts in the -180..180 range (350 becomes -10), and heads to
 * 10.
 */
using UnityEngine;

public class CityHoueStrober : MonoBehaviour 
{
	
	float maxX = 10f;
	float minX = -50f;
	float startX;
	float targetX;
	float currentX;
	Vector3 originalEulers;
	float timer;
	public float timerLegacy = 0.337f;
	
	// Use this for initialization
	void Start () 
	{
		originalEulers = transform.rotation.eulerAngles;
		currentX = startX = Mathf.DeltaAngle(0f, transform.rotation.eulerAngles.x);
		targetX = maxX;
	}
	
	// Update is called once per frame
	void Update () 
	{
		timer += Time.deltaTime;
		float lerpValue = timer / timerLegacy;
		currentX = Mathf.Lerp(startX, targetX, lerpValue);
		transform.rotation = Quaternion.Euler(currentX, originalEulers.y, originalEulers.z);
		
		if (timer > timerLegacy)
		{
			timer = 0f;
			if (targetX == minX)
			{
				targetX = maxX;
				startX = minX;
				
			}
			else 
			{
				targetX = minX;
				startX = maxX;

			}
		}
	}
}
