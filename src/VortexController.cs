/*
 * Drives the main vortex tunnel. It spawns twenty rings, moves forward at a smoothed travel speed,
 * and recycles rings to the front as each Vortex reports it has been passed. The run time after
 * hasStartedVortex sets the phases: the spin speeds up, the rings switch to their tri form between
 * 57.5 s and 59 s, and after 70 s the eye phase clears the rings. Once the rings are gone, the
 * controller replaces itself with an EyeVortexController. Update also eases bloom intensity toward
 * targetThreshold.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;

public class VortexController : MonoBehaviour
{
	public static VortexController instance = null;
    /// <summary>
    /// A copy of the camera's profile, so bloom changes here leave the shared profile asset alone.
    /// </summary>
    public PostProcessingProfile instantiatedProfile;
	/// <summary>
	/// A copy of the bloom settings, so each change is written back to the profile.
	/// </summary>
	BloomModel.Settings bModel;
	public float targetThreshold = 0.0f;
    List<GameObject> vortexes;
	GameObject vortexPrefab;

	float currentThreshold = 1.337f;
    public float originalThreshold = 1.337f;

    Vector3 currentVortexRotation = Vector3.zero;

	int vortexLength = 20;
	int currentVortexPositionZ = -15;

    float vortexRotationSpeed = 5;

	float travelSpeed = 17.0f;
	float lerpedTravelSpeed = 17.0f;

    public bool hasStartedVortex;

    private float timeSinceStarted;

    bool activateTriVortex;
	// Use this for initialization
	void Awake()
	{
		instance = this;
		vortexPrefab = Resources.Load("Vortex/Vortex") as GameObject;
	}

	void Start()
	{
		instantiatedProfile = Instantiate(gameObject.GetComponent<PostProcessingBehaviour>().profile);
		gameObject.GetComponent<PostProcessingBehaviour>().profile = instantiatedProfile;
		bModel = instantiatedProfile.bloom.settings;
		// Despite its name, originalThreshold holds the profile's bloom intensity, which
		// OnFocusedFromEye later restores.
		originalThreshold = bModel.bloom.intensity;
		instantiatedProfile.bloom.settings = bModel;
		 currentThreshold = originalThreshold;

		lerpedTravelSpeed = travelSpeed;
        if (hasStartedVortex)
        {
			// A vortex marked as started begins with no bloom and runs the speed timeline.
			currentThreshold = 0.0f;
			bModel.bloom.intensity = currentThreshold;
			instantiatedProfile.bloom.settings = bModel;
			StartCoroutine(TravelSpeedTimeLine());
		}

		targetThreshold = currentThreshold;

		vortexes = new List<GameObject>();
		InitVortex();
	}

	IEnumerator TravelSpeedTimeLine()
    {
		Debug.Log ("startedTimeLine");
		// The target speed goes from 17 to 27 at once, then to 47 after 20 s, 67 after 30 s, 57
		// after 40 s, and 25 after 50 s. Arrow keys shift it further.
		lerpedTravelSpeed += 10.0f;
		yield return new WaitForSeconds(20);
		lerpedTravelSpeed += 20.0f;
		yield return new WaitForSeconds (10);
		lerpedTravelSpeed += 20.0f;
		yield return new WaitForSeconds (10);
		lerpedTravelSpeed -= 10.0f;
		yield return new WaitForSeconds (10);
		lerpedTravelSpeed =  25.0f;
	}

	void InitVortex()
	{
		// Each call advances the z by one, so the twenty rings sit at local z -15 to 4.
		for(int i = 0; i < vortexLength; i++)
		{
			Progress ();
		}
	}

    public void StartVortex()
    {
        // Only sets the flag. The phase timing in Update counts from the first frame after it is
        // set.
        hasStartedVortex = true;
    }

	public void OnFocusedFromEye()
	{
		instance.targetThreshold = instance.originalThreshold;
	}

    public void Progress(GameObject vortex = null)
    {
		// Before the eye phase, rings are created or moved to the front. During the eye phase,
		// they are removed instead.
		if (!activateEyeVortex) {
			
		if (vortex == null) 
		{
            vortex = Instantiate(vortexPrefab, new Vector3(0, 0, currentVortexPositionZ), Quaternion.identity, transform.parent);
            vortex.transform.localPosition = new Vector3(0, 0 , currentVortexPositionZ);
			vortexes.Add(vortex);
        }
        else
        {
                if (hasStartedVortex && !activateTriVortex)
                {
				vortex.transform.localPosition = new Vector3 (0, 0, currentVortexPositionZ);
				vortex.transform.localRotation = Quaternion.Euler (currentVortexRotation);

                    // Each recycled ring turns vortexRotationSpeed further than the one before,
                    // which twists the tunnel into a spiral.
                    currentVortexRotation.z += vortexRotationSpeed;
                }
                else
                {
                    if (activateTriVortex)
                    {
                        vortex.GetComponent<Vortex>().ActivateTriVortex();
                        // Tri rings keep their x, sit at y 0.3, and keep their current rotation,
                        // which ActivateTriVortex resets.
                        vortex.transform.localPosition = new Vector3(vortex.transform.localPosition.x, 0.3f, currentVortexPositionZ);
                    }
                    else
                    {
					vortex.transform.localPosition = new Vector3 (0, 0, currentVortexPositionZ);
					vortex.transform.localRotation = Quaternion.Euler (currentVortexRotation);
                    }
                }

		}
		} else 
		{
			
			// Only the first ring recycled while all twenty are listed is kept. Removing it drops
			// the count to 19, so every later ring is destroyed.
			if (vortexes.Count != vortexLength) {
				vortexes.Remove (vortex);
				Destroy (vortex);
			} else {

				Vortex ring = vortex.GetComponent<Vortex> ();
				ring.SetMaterialAlpha (1.0f);
				// The Vortex component goes at once, so the kept ring stays opaque and stops
				// recycling once it is attached to the eye.
				DestroyImmediate (ring);


				vortex.transform.parent = VortexEye.instance.transform;
				vortex.transform.localPosition = new Vector3 (vortex.transform.localPosition.x,vortex.transform.localPosition.y, 0);

				vortexes.Remove (vortex);
			}
		}

		// When the last ring is gone, the controller resets its position and hands the eye to a
		// new EyeVortexController. That controller's Awake sets its instance during AddComponent.
		if (activateEyeVortex && vortexes.Count == 0) {
			transform.localPosition = Vector3.zero;

			GameObject eye = VortexEye.instance.gameObject;

			gameObject.AddComponent<EyeVortexController> ();
			EyeVortexController.instance.StartEyeVortex (eye);
			DestroyImmediate (this);
			}
        currentVortexPositionZ++;
    }

    /// <summary>
    /// Set once more than 70 s have passed, and never cleared.
    /// </summary>
    private bool activateEyeVortex;

    // Update is called once per frame
    void Update()
    {

        // The bloom eases toward the target at a rate of one per second of smoothed time.
        currentThreshold = Mathf.Lerp(currentThreshold, targetThreshold, Time.smoothDeltaTime);

		 bModel.bloom.intensity = currentThreshold;
		instantiatedProfile.bloom.settings = bModel;

        if (BookTemporaryCamera.instance != null)
        {
            BookTemporaryCamera.instance.SetBloomIntensity(currentThreshold);
        }

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
			lerpedTravelSpeed+= 10.0f;
        }

        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
			lerpedTravelSpeed-= 10.0f;
        }

		// Arrow keys and the timeline change only the target, and the actual speed follows it
		// smoothly.
		travelSpeed = Mathf.Lerp (travelSpeed, lerpedTravelSpeed,Time.smoothDeltaTime*1.0f);

        transform.Translate(0, 0, Time.smoothDeltaTime * travelSpeed);

        if (hasStartedVortex)
        {
            // For the first 35 s the spin speed grows by one per second and the eye is scaled
            // toward 1.337.
            if (timeSinceStarted < 35)
            {
                vortexRotationSpeed += Time.smoothDeltaTime;
                VortexEye.instance.ScaleToOptimalScale(1.337f);
             }
            else if (timeSinceStarted > 56)
            {
                if(timeSinceStarted > 57.5f && timeSinceStarted < 59)
                {
                    VortexEye.instance.GoToMiddleOfTriangle();

                    // The guard adds the lightning component only on the first frame of the tri
                    // window.
                    if (!activateTriVortex)
                    {
                        transform.parent.gameObject.GetComponentInChildren<Light>().gameObject.AddComponent<TriVortexLightning>();
                    }

                    activateTriVortex = true;
                    vortexRotationSpeed = 0.0f;
				}
				else if(timeSinceStarted > 70)
                {
                    activateEyeVortex = true;
				}
			}
            else
            {
                bModel.bloom.intensity = currentThreshold;
				instantiatedProfile.bloom.settings = bModel;
                vortexRotationSpeed += Time.smoothDeltaTime;
            }
			timeSinceStarted += Time.deltaTime;
        }
    }

}
