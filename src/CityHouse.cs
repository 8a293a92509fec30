/*
 * Each house starts flat and hidden. StartPoppingIn shows it and grows its height from 0 to full
 * over 3s, then pulses it between full and half height. Once a house falls 25 units behind the
 * main camera on x, it jumps 150 units ahead and grows from flat again, so a fixed set of houses
 * keeps lining the route. FadeOutAndKill shrinks it and destroys it after the given delay.
 */
using System.Collections.Generic;
using UnityEngine;

public class CityHouse : MonoBehaviour
{
	/// <summary>
	/// Every house adds itself to this list in Awake and leaves it in OnDestroy.
	/// </summary>
	public static List<CityHouse> allCityHouses = null;
	Vector3 startScale = new Vector3(1f, 7f, 1f);
	Vector3 targetScale;
	float duration = 3f;
	public float timer = 0f;
	Transform _transform;
	public bool startPoppingIn = false;
	Vector3 originalScale;
	bool fadeOutAndKill = false;
	void Awake()
	{
		if (allCityHouses == null)
		{
			allCityHouses = new List<CityHouse>();
		}
		allCityHouses.Add(this);
		_transform = transform;
		targetScale = originalScale = transform.localScale;
		
		 startScale = _transform.localScale = 
			new Vector3( targetScale.x, 0f, targetScale.z);
		gameObject.GetComponentInChildren<Renderer>().enabled = false;

	}
	
	public void FadeOutAndKill(float secondsBeforeKill)
	{
		fadeOutAndKill = true;
		Destroy(gameObject, secondsBeforeKill);
	}
	
	// Use this for initialization
	void Start () 
	{

	}

	void OnDestroy()
	{
		allCityHouses.Remove(this);
	}

	public void StartPoppingIn()
	{
		gameObject.GetComponentInChildren<Renderer>().enabled = true;
		startPoppingIn = true;
	}

	// Update is called once per frame
	void Update () 
	{
		if (fadeOutAndKill)
		{
			_transform.localScale = Vector3.Lerp(_transform.localScale, Vector3.zero, Time.smoothDeltaTime * 5);
			
		}
		else if (startPoppingIn)
		{
			timer += Time.deltaTime;
			float lerpValue = timer / duration;
			_transform.localScale = Vector3.Lerp(startScale, targetScale, lerpValue);
			
			if (timer > duration)
			{
				// Example with an original height of 4: the first leg runs 0→4. After it,
				// startScale becomes the original, so the legs alternate 4→2 and 2→4.
				if (targetScale == originalScale)
				{
					targetScale.y = originalScale.y * 0.5f;
					startScale = originalScale;
					timer = 0f;
				}
				else 
				{
					timer = 0f;
					targetScale.y = originalScale.y;
					startScale.y = originalScale.y * 0.5f;
				}
			}
			if (_transform.position.x + 25f < Camera.main.transform.position.x)
			{
				List<Transform> wireFrames = City.instance.floorWireFrames;
				// Needs floorWireFrames to hold at least one entry.
				Vector3 nextSpot = wireFrames[wireFrames.Count-1].position;
				
				nextSpot.x = _transform.position.x;
				// Example: a house at x 10 passes the check once the camera is beyond x 35, and
				// moves to x 160.
				nextSpot.x += 150f;
				nextSpot.z = _transform.position.z;
				nextSpot.y = _transform.position.y;
				_transform.position = nextSpot;
				targetScale = originalScale;
				startScale = _transform.localScale = 
				new Vector3( targetScale.x, 0f, targetScale.z);
				
				timer = 0f;
			}
		}
	}
}
