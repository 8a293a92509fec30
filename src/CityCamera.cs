/*
 * Drives the camera through the city scene. Start either parents the camera to a child named
 * CameraInPulseTransform of the EKGPulse follow instance and starts the city, or sets the camera
 * flying forward on its own. Update runs independent effects, each switched by its own flag:
 * vignette easing, wiggle fade-out, a back-and-forth background color, and self motion.
 * PanToCarRightSideProfile is the scripted timeline that ends the scene by loading REDQUAD.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityStandardAssets.ImageEffects;
using UnityEngine.SceneManagement;

public class CityCamera : MonoBehaviour 
{
	public PostProcessingProfile instantiatedProfile;
	VignetteModel.Settings vModel;

	Transform cameraInPulseTransform;
	float originalVignetteIntensity = 1.337f;
	float currentVignetteIntensity = 1.337f;
	float targetVignetteIntensity = 0.44f;
	bool useMotionFromSelf;
	Camera _camera;
	Color originalColor;
	Color targetColor;
	CC_Wiggle wiggle;
	bool fadeOutWiggle;
	float fadeOutWiggleTimer;
	float fadeOutWiggleDuration = 3f;
	float fadeOutWiggleOriginalValue;
	float fadeOutWiggleOriginalScaleValue;
	bool lerpVignette;
	
	public static CityCamera instance = null;

	bool endColorLerp;
	
	void Awake()
	{
		// Changes go to a copy of the profile, so the shared profile asset stays untouched.
		instantiatedProfile = Instantiate(gameObject.GetComponent<PostProcessingBehaviour>().profile);
		gameObject.GetComponent<PostProcessingBehaviour>().profile = instantiatedProfile;
		// vModel is a copy of the settings struct. Every change must be assigned back to the
		// profile to take effect, here and in Update.
		vModel = instantiatedProfile.vignette.settings;
		originalVignetteIntensity = vModel.intensity;
		instantiatedProfile.vignette.settings = vModel;
		currentVignetteIntensity = originalVignetteIntensity;
	
		instance = this;
		
		_camera = gameObject.GetComponent<Camera>();
		originalColor = _camera.backgroundColor;
		// The background starts black, while originalColor keeps the scene's color for
		// FadeToSunColor.
		targetColor = _camera.backgroundColor = Color.black;
	}
	
	
	void Start()
	{
		lerpVignette = true;
		wiggle = gameObject.GetComponent<CC_Wiggle>();
		if (EKGPulse.theFollowInstance != null)
		{
			City.instance.StartCity();
			// Scans every descendant and keeps the last one with a matching name. If none matches,
			// the field stays null and the next line leaves the camera with no parent.
			foreach (Transform t in EKGPulse.theFollowInstance.gameObject.GetComponentsInChildren<Transform>())
			{
				if (t.name == "CameraInPulseTransform")
				{
					cameraInPulseTransform = t;
				}
			}
			
			transform.parent = cameraInPulseTransform;
			transform.localPosition = new Vector3 (0,0,-8f);
			transform.localRotation = Quaternion.identity;
			// After 0.337s the camera prewarms the floor, then eases over 5s to local (0, 0.4,
			// -1.337). iTween calls the named oncomplete method on this object.
			StartCoroutine(CompletedMoveToLowerPosition(0.337f));
		}
		else
		{
			useMotionFromSelf = true;

		}
	}

	/// <summary>
	/// Snapshots the current speed and scale so Update can ease them to zero over duration.
	/// Mathf.Lerp clamps, so once the time has passed they stay at zero.
	/// </summary>
	public void FadeOutWiggle(float duration)
	{
		fadeOutWiggleOriginalValue = wiggle.speed;
		fadeOutWiggleOriginalScaleValue = wiggle.scale;
		fadeOutWiggleDuration = duration;
		fadeOutWiggle = true;
	}

	IEnumerator CompletedMoveToLowerPosition(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		
		City.instance.PrewarmFloorWireFrames();
		
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0, 0.4f, -1.337f ), "islocal", true, "easetype", iTween.EaseType.easeInOutSine,
		                                      "time", 5f, "oncomplete", "CompletedMoveTowardsCarPosition"));
	}

	public void StartZoomOutToCar()
	{
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0, 0.4f, -2.337f ), "islocal", true, 
		                                      "easetype", iTween.EaseType.easeInOutSine,
		                                      "time", 2f, "oncomplete", "CompletedZoomOutToCar"));
		
	}

	public void GoToRightSideCarPan()
	{
		StartCoroutine(PanToCarRightSideProfile(1f));
	}

	IEnumerator PanToCarRightSideProfile(float delay)
	{
		yield return new WaitForSeconds (delay);
		// Rotates the parent pulse transform rather than the camera, so the camera swings around
		// at its local offset. Counted from the coroutine's start, the steps come at: 1s rotate,
		// 4.5s vignette off, 7.5s logo in, 10s logo out, 10.5s shout, 18s rotate, 22.5s stop
		// shouting, 25s rotate, 28.5s vignette back, 32s teardown, 36s ride the car, 37s load the
		// scene.
		iTween.RotateTo(transform.parent.gameObject, iTween.Hash("rotation", new Vector3(-6.5f, 0f, 0f), 
		                                                          "islocal", true, 
		                                                          "easetype", iTween.EaseType.easeInOutSine,
		                                                          "time", 7f ));
		yield return new WaitForSeconds (3.5f);
		targetVignetteIntensity = 0f;
	
		yield return new WaitForSeconds (3f);	
		Edison2017Logo.instance.FadeIn ();
		
		
		yield return new WaitForSeconds (2.5f);	
		Edison2017Logo.instance.FadeOut ();
		yield return new WaitForSeconds (0.5f);	
		CityShoutOut.instance.StartShouting(true);
		
		yield return new WaitForSeconds (7.5f);
		iTween.RotateTo(transform.parent.gameObject, iTween.Hash("rotation", new Vector3(-1.5f, -181f, 0f), "islocal", true, 
		                                                         "easetype", iTween.EaseType.easeInOutSine,
		                                                         "time", 7f ));
		
		yield return new WaitForSeconds (4.5f);	
		CityShoutOut.instance.StartShouting(false);
		yield return new WaitForSeconds (2.5f);	
		iTween.RotateTo(transform.parent.gameObject, iTween.Hash("rotation", new Vector3(1.5f, 90f, 0f), "islocal", true, 
		                                                         "easetype", iTween.EaseType.easeInOutSine,
		                                                         "time", 7f ));
		
		yield return new WaitForSeconds (3.5f);	
		targetVignetteIntensity = 0.44f;
		
		yield return new WaitForSeconds (3.5f);
		CitySun.instance.PlayParticleSystem();
		// Makes Update drop the color back-and-forth and fade the background to black.
		endColorLerp = true;
		
		foreach (CityPalm cp in CityPalm.allPalms)
		{
			cp.StartLivingWithScale(false);
		}
		
		
		foreach (Transform t in City.instance.floorWireFrames)
		{
			t.gameObject.GetComponentInChildren<WireFrameProgresser>().FadeOutAndKill(4f);

		}
		
		foreach (CityHouse ch in CityHouse.allCityHouses)
		{
			ch.FadeOutAndKill(4f);
		}
		
		
		foreach (CityWireFrameFlash cwff in CityWireFrameFlash.allCityWireFrameFlash)
		{
			cwff.KillWhenDone();
		}
		
		// Waits the same 4s given to the fades and delayed destroys above.
		yield return new WaitForSeconds (4f);

		// The camera now rides the car, which travels toward the sun over the next second.
		transform.parent = CityCar.instance.transform;
		
		CityCar.instance.GoToEndPosition(1f);
		
		CitySun.instance.SetTargetColor(Color.red, 1f);

		
		CityRoad.instance.SetToEndPositionAndKillScript();
	
		CitySun.instance.transform.parent = null;
		
		yield return new WaitForSeconds (1f);
		
		SceneManager.LoadScene("REDQUAD");

	}

	void CompletedZoomOutToCar()
	{
	}

	/// <summary>
	/// Turns the color effect into a fade from black to the scene color over duration. Update then
	/// alternates the color from there.
	/// </summary>
	public void FadeToSunColor(float duration)
	{
		colorDuration = duration;
		targetColor = originalColor;
		originalColor = Color.black;
		lerpColor = true;
	}
	
	void CompletedMoveTowardsCarPosition()
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (lerpVignette)
		{
			// Using smoothDeltaTime*0.7 as t each frame gives exponential easing. At 60 fps t is
			// about 0.0117, so each frame closes roughly 1.2% of the remaining gap and never lands
			// exactly on the target.
			currentVignetteIntensity = Mathf.Lerp(vModel.intensity, targetVignetteIntensity, Time.smoothDeltaTime * 0.7f);
			vModel.intensity = currentVignetteIntensity;
			instantiatedProfile.vignette.settings = vModel;
		}
		
		if (fadeOutWiggle)
		{
			fadeOutWiggleTimer += Time.deltaTime;
			float lerpValue = fadeOutWiggleTimer / fadeOutWiggleDuration;
			
			wiggle.speed = Mathf.Lerp (fadeOutWiggleOriginalValue, 0f, lerpValue);
			wiggle.scale = Mathf.Lerp (fadeOutWiggleOriginalScaleValue, 0f, lerpValue);
		}
		
		if (!endColorLerp)
		{
			if (lerpColor)
			{
				colorTimer += Time.deltaTime;
				
				float colorLerpValue = colorTimer / colorDuration;
				_camera.backgroundColor = Color.Lerp(originalColor, targetColor, colorLerpValue);
				
				if (colorTimer > colorDuration)
				{
					// Only the first leg starts from black. It picks half of the target color as
					// the other end. With a scene color C, the legs run black→C, C→0.5C, 0.5C→C
					// and so on.
					if (originalColor == Color.black)
					{
						originalColor = new Color(targetColor.r * 0.5f, targetColor.g * 0.5f, targetColor.b * 0.5f);
					}
					
					colorTimer = 0f;
					// Swapping the ends each cycle makes the color go back and forth, one leg
					// every colorDuration seconds.
					targetColor = originalColor;
					originalColor = _camera.backgroundColor;
				}
			}
		}
		else 
		{
			// Exponential fade to black, at about smoothDeltaTime of the remaining gap per frame.
			_camera.backgroundColor = Color.Lerp(_camera.backgroundColor, Color.black, Time.smoothDeltaTime * 1);	
			
		}
		
		if (useMotionFromSelf)
		{
			// Without a pulse to follow, the camera moves forward along its own z at 17 units per
			// second.
			transform.Translate(new Vector3(0,0, Time.smoothDeltaTime * 17f)	);
		}
	}
	
	/// <summary>
	/// State for the background color effect: FadeToSunColor sets it and Update consumes it.
	/// </summary>
	bool lerpColor;
	float colorDuration = 1.337f;
	float colorTimer;
}
