/*
 * Builds and runs the tunnel of eye rings that takes over from the main vortex. StartEyeVortex
 * takes the z of the handed-over eye, destroys it, and spawns vortexLenght rings through Progress,
 * each one vortexPositionSpeed further ahead. Each ring's InfinitEye calls Progress again once it
 * falls behind, which moves the ring to the front and raises travelSpeed, while Update keeps
 * pushing this object forward.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EyeVortexController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, and InfinitEye.Awake reads it, so this controller must exist before any eye
	/// ring is created.
	/// </summary>
	public static EyeVortexController instance = null;
	List<GameObject> vortexes;
	GameObject vortexPrefab;

	Vector3 currentVortexRotation = Vector3.zero;
	int currentVortexPositionZ = 7;

	public int vortexLenght = 3;
	public int vortexPositionSpeed = 7;
	float vortexRotationSpeed = 5;
	float travelSpeed = 17;

	private float timeSinceStarted;

	public bool dbgInit = false;
	int continuedIterationCount;
	// Use this for initialization

	void Awake()
	{
		instance = this;
		vortexPrefab = Resources.Load("Vortex/Eye") as GameObject;
		vortexes = new List<GameObject>();

        // A controller added at runtime through AddComponent keeps dbgInit false and waits for
        // StartEyeVortex to build its rings.
        if (dbgInit)
        {
			currentVortexPositionZ = vortexPositionSpeed;
			Camera.main.transform.localPosition = Vector3.zero;
			InitVortex ();
		}
	}
	void InitVortex()
	{
		for(int i = 0; i < vortexLenght; i++)
		{
			var vortex = Progress ();

			InfinitEye eye = vortex.GetComponent<InfinitEye>();
			// The first ring is full size and opaque at once, the second starts growing after
			// 0.1337 s and the rest after 0.5 s.
			if (i == 0) {
				eye.SetInternalProgress(1.0f);
				eye.StartLiving(0.00001f);
			} else if (i == 1) {
				eye.SetInternalProgress(0.0f);
				eye.StartLiving(0.1337f);
			} else {
				eye.SetInternalProgress(0.0f);
				eye.StartLiving(0.5f);
			}
		}
	}
	public GameObject Progress(GameObject vortex = null)
	{
		if (vortex != null) 
		{
			vortex.transform.localPosition = new Vector3 (0, 0, currentVortexPositionZ);
			vortex.transform.localRotation = Quaternion.Euler(currentVortexRotation);
			// Each recycle adds 5, so speed climbs from 17 to 67 by the tenth recycle, when the
			// "Epileptic" scene loads.
			travelSpeed += 5;
			continuedIterationCount++;
			if (continuedIterationCount == 10) {
				SceneManager.LoadScene ("Epileptic");
			}
		} else 
		{
			vortex = Instantiate(vortexPrefab, new Vector3(0,0, currentVortexPositionZ), Quaternion.identity, transform.parent);
			vortex.transform.localPosition = new Vector3(0, 0 , currentVortexPositionZ);
			vortex.AddComponent<InfinitEye>();
			vortexes.Add(vortex);
		}
		// Advancing after every placement keeps the rings evenly spaced: with the default 7 they
		// sit at z, z+7 and z+14.
		currentVortexPositionZ += vortexPositionSpeed;
		return vortex;
	}

	public void StartEyeVortex(GameObject eye)
	{
		eye.transform.parent = transform.parent;
		// Reparenting first puts the eye's local z in the rings' space, and the cast drops the
		// fraction, so 7.9 becomes 7.
		currentVortexPositionZ = (int)eye.transform.localPosition.z;
		Destroy (eye);
		InitVortex ();
		VortexDirectionalLight.instance.Start100to50Sway ();
	}

	void Start()
	{
		
	}

	void Update()
	{
		transform.Translate(0, 0, Time.smoothDeltaTime * travelSpeed);
	}
}
