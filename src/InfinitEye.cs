/*
 * Runs one eye ring of the eye tunnel. Awake gives the ring its own copies of the vortex and eye
 * materials, so each ring can fade separately. Update sends the ring back to
 * EyeVortexController.Progress once the controller has passed it, hiding it first. After
 * StartLiving's delay, the ring grows and fades back in every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InfinitEye : MonoBehaviour
{
	Transform _vortexTransform;
	Transform _vortexControllerTransform;

	public Material vortexMaterial;
	public Material eyeMaterial;

	bool hasStarted = false;
	// Use this for initialization
	void Awake()
	{
		vortexMaterial = Resources.Load("VortexMaterial") as Material;
		// The loaded asset is copied so that alpha changes here do not reach other rings sharing
		// it.
		vortexMaterial = Instantiate (vortexMaterial);

		eyeMaterial = Resources.Load("EyeMaterial") as Material;
		eyeMaterial = Instantiate (eyeMaterial);

		_vortexTransform = transform;
		_vortexControllerTransform = EyeVortexController.instance.transform;

		Renderer[] childRenderers = gameObject.GetComponentsInChildren<Renderer> ();

		foreach (Renderer childRenderer in childRenderers) 
		{
			// Child renderers whose name contains "Eye" get the eye material, and every other
			// child gets the vortex material.
			if (childRenderer.name.Contains ("Eye")) {
				childRenderer.material = eyeMaterial;
			} else {
				childRenderer.material = vortexMaterial;
			}
		}
	}
    public void SetInternalProgress(float progress)
    {
        // One value drives both size and opacity, so 0 gives an invisible, zero-size ring and 1
        // gives a full, opaque one.
        transform.localScale = new Vector3(progress,progress,progress);
        vortexMaterial.color = new Color(vortexMaterial.color.r, vortexMaterial.color.g, vortexMaterial.color.b, progress);
        eyeMaterial.color = new Color(eyeMaterial.color.r, eyeMaterial.color.g, eyeMaterial.color.b, progress);
    }

    // Use this for initialization
    void Start()
    {
    }

	public void StartLiving(float delay)
	{
		StartCoroutine (StartUpDelayed (delay));
	}

	IEnumerator StartUpDelayed(float delay)
	{
		yield return new WaitForSeconds (delay);
		hasStarted = true;
	}


    // Update is called once per frame
    void Update()
    {       
		// The ring is recycled once it is more than 5 units behind the controller. For example, a
		// ring at z 10 goes when the controller passes z 15.
		if (_vortexTransform.position.z + 5 < _vortexControllerTransform.position.z)
		{
			vortexMaterial.color = new Color (vortexMaterial.color.r, vortexMaterial.color.g, vortexMaterial.color.b, 0.0f);
			eyeMaterial.color = new Color (eyeMaterial.color.r, eyeMaterial.color.g, eyeMaterial.color.b, 0.0f);
			EyeVortexController.instance.Progress (gameObject);
			// Scale is reset to zero here, so a started ring grows again from nothing at its new
			// position in the same frame.
			transform.localScale = Vector3.zero;
		}

		if (hasStarted) 
		{
			// Scale eases toward one at rate 2 per second and alpha toward opaque at rate 7, so
			// the ring shows before it reaches full size.
			transform.localScale = Vector3.Lerp (transform.localScale, Vector3.one, Time.smoothDeltaTime * 2);

			vortexMaterial.color = Color.Lerp (vortexMaterial.color, new Color (vortexMaterial.color.r, vortexMaterial.color.g, vortexMaterial.color.b, 1.0f), Time.smoothDeltaTime * 7);
			eyeMaterial.color = Color.Lerp (eyeMaterial.color, new Color (eyeMaterial.color.r, eyeMaterial.color.g, eyeMaterial.color.b, 1.0f), Time.smoothDeltaTime * 7);
		}
    }
}
