/*
 * Manages one ring of the main vortex tunnel. Awake gives all its child renderers one private copy
 * of the material. Update hands the ring to VortexController.Progress when the controller passes
 * it and fades it back toward opaque.
 */
using UnityEngine;

public class Vortex : MonoBehaviour
{
	Transform _vortexTransform;
	Transform _vortexControllerTransform;

	public Material vortexMaterial;
	public Transform rectVortex;
    public Transform triVortex;

    bool hasTriVortexActivated;

	// Use this for initialization
	void Awake()
	{
		// Each ring copies its material, so fading one ring does not change the others.
		vortexMaterial = Instantiate (vortexMaterial);
		_vortexTransform = transform;
		_vortexControllerTransform = VortexController.instance.transform;

		Renderer[] childRenderers = gameObject.GetComponentsInChildren<Renderer> ();

		foreach (Renderer childRenderer in childRenderers) 
		{
			childRenderer.material = vortexMaterial;
		}
	}

    /// <summary>
    /// Runs only once per ring: it resets the rotation, shows the triVortex renderers and hides the
    /// rectVortex ones.
    /// </summary>
    public void ActivateTriVortex()
    {
        if (!hasTriVortexActivated)
        {
            transform.localRotation = Quaternion.identity;

            Renderer[] childRenderersTri = triVortex.gameObject.GetComponentsInChildren<Renderer>();

            foreach (Renderer childRenderer in childRenderersTri)
            {
                childRenderer.enabled = true;
            }

            Renderer[] childRenderersRect = rectVortex.gameObject.GetComponentsInChildren<Renderer>();

            foreach (Renderer childRenderer in childRenderersRect)
            {
                childRenderer.enabled = false;
            }

            hasTriVortexActivated = true;
        }
    }

    // Use this for initialization
    void Start()
    {
    }

	public void SetMaterialAlpha(float alpha)
	{
		vortexMaterial.color = new Color (vortexMaterial.color.r, vortexMaterial.color.g, vortexMaterial.color.b, alpha);
	}

    // Update is called once per frame
    void Update()
    {
		// A ring is recycled once it is more than 5 units behind the controller, going transparent
		// so it can fade back in at the front.
		if (_vortexTransform.position.z + 5 < _vortexControllerTransform.position.z)
		{
				vortexMaterial.color = new Color (vortexMaterial.color.r, vortexMaterial.color.g, vortexMaterial.color.b, 0.0f);
				VortexController.instance.Progress(gameObject);
		}
			// Alpha rises at rate 2 per second toward opaque, so a recycled ring fades in over
			// about a second at its new place.
			vortexMaterial.color = Color.Lerp(vortexMaterial.color, new Color (vortexMaterial.color.r, vortexMaterial.color.g, vortexMaterial.color.b, 1.0f), Time.smoothDeltaTime * 2);
    }
}
