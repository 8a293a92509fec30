/*
 * Runs the timed opening of the city scene. Awake publishes the static instance, creates the floor
 * wireframe list and loads its prefab, so it must run before anything reads them. CityHouse reads
 * the list, and CityCamera fades it out at the end. StartCity starts every coroutine at once. Each
 * coroutine waits its own delay, measured from that call, then hands off to another singleton: the
 * camera, road, sun, car, houses or palms.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class City : MonoBehaviour
{
	public List<Transform> floorWireFrames;
	public GameObject floorWireFramePrefab;
	public static City instance = null;
	
	void Awake()
	{
		instance = this;
		floorWireFrames = new List<Transform>();
		floorWireFramePrefab = Resources.Load("City/FloorWireFrame") as GameObject;
	}
	
	// Use this for initialization
	void Start () 
	{
		if (EKGPulse.theFollowInstance == null) // this is meant to be for the start of the demo
		{
			PrewarmFloorWireFrames();
		}

	}

	/// <summary>
	/// Needs EKGPulse.theFollowInstance to be set, because the first line calls it directly.
	/// CityCamera.Start only calls this method in that case. With all delays counted from this
	/// call, the camera wiggle fades at 2s, the sun at 7.5s, the road at 8s, houses and palms at
	/// 8.837s, flashes at 10s, the car at 12s and the camera pan at 14s.
	/// </summary>
	public void StartCity() 
	{
		EKGPulse.theFollowInstance.CreateDualPulsors(4f,1f);
		StartCoroutine(FadeOutWiggle(2f,1f));
		StartCoroutine(FadeInTheSun(7.5f,3.337f));
		StartCoroutine(StartHousing(8.837f));
		StartCoroutine(ActivateCityRoad(8f, EKGPulse.theFollowInstance.transform));
		StartCoroutine(ActivateCityWireFrameFlashes(10f));
		StartCoroutine(SpawnCityCar(12f));
		StartCoroutine(PanAroundCarWithCamera(14f));

	}

	IEnumerator PanAroundCarWithCamera(float delay1)
	{
		yield return new WaitForSeconds(delay1);

		CityCamera.instance.GoToRightSideCarPan();

	}

	IEnumerator SpawnCityCar(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		GameObject gameObj = Instantiate(Resources.Load("City/CityCar")) as GameObject;
		// The car eases toward this object's root transform and ignores its height.
		gameObj.GetComponent<CityCar>().targetTransform = transform.root;

		CityCamera.instance.StartZoomOutToCar();
	}





	IEnumerator ActivateCityWireFrameFlashes(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		// For i from 1 to 14, this starts 14 flashes on each side, 28 in all. Flash i waits i*1.5s
		// and sits at z = 5.75 ± 0.5i. For example, i = 2 gives 3s and z 6.75 or 4.75, so each
		// pair is mirrored around z 5.75. The last pair appears 21s after this coroutine's own
		// delay.
		for (int i = 1; i < 15; i++)
		{
			StartCoroutine(SpawnCityWireFrameFlash(i*15*0.1f, 5.75f + i*0.5f ) );
		}
		
		for (int i = 1; i < 15; i++)
		{
			StartCoroutine(SpawnCityWireFrameFlash(i*15*0.1f, 5.75f - i*0.5f ) );
		}
	}

	IEnumerator SpawnCityWireFrameFlash(float delay, float z)
	{
		
		yield return new WaitForSeconds(delay);
		GameObject gameObj = Instantiate(Resources.Load("City/CityWireFrameFlash")) as GameObject;
		
		// The flash keeps the prefab's own height and starts 100 units ahead of this object on x.
		Vector3 startPosition = transform.position;
		startPosition.y = gameObj.transform.position.y;
		startPosition.z = z;
		startPosition.x = transform.position.x + 100f;
		
		CityWireFrameFlash cwff = gameObj.GetComponent<CityWireFrameFlash>();
		cwff.SetStartPosition(startPosition);
	}

	IEnumerator ActivateCityRoad(float delay, Transform targetToFollow)
	{
		yield return new WaitForSeconds(delay);
		
		CityRoad.instance.StartFollowingTargetTransform(targetToFollow);
	}
	
	IEnumerator FadeOutWiggle(float delay, float duration)
	{
		yield return new WaitForSeconds(delay);

		CityCamera.instance.FadeOutWiggle(duration);
	}

	IEnumerator StartHousing(float delay)
	{
		yield return new WaitForSeconds(delay);

		// Each house and palm adds itself to these static lists in its own Awake.
		foreach (CityHouse ch in CityHouse.allCityHouses)
		{
			ch.StartPoppingIn();
		}
		
	
		foreach (CityPalm cp in CityPalm.allPalms)
		{
			cp.StartLivingWithScale();
		}

	}
	
	IEnumerator FadeInTheSun(float delay, float duration)
	{
		yield return new WaitForSeconds(delay);
		CitySun.instance.StartFadeIn(duration);

		CityCamera.instance.FadeToSunColor(duration);
	}
	
	
	/// <summary>
	/// Adds three floor pieces at x 0, 50 and 100, just below y 0. It appends on every call and
	/// never clears the list.
	/// </summary>
	public void PrewarmFloorWireFrames()
	{
		for (int i = 0; i < 3; i++) {
			GameObject go = Instantiate(floorWireFramePrefab);
			go.transform.position = new Vector3((i * 50), -0.03f, 0f);
			floorWireFrames.Add(go.transform);
		}
	}



	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
