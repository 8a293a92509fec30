/*
 * Controls a grid whose copied material starts fully transparent with no emission. While fadeIn is
 * set, it eases toward the original colour at alpha 1 and the original emission; while fadeOut is
 * set, it eases toward clear. EKG switches these flags. Independently, the directional light's
 * intensity swings between 0.7 and 1.5 every 0.5 s.
 */
using UnityEngine;

public class EKGGrid : MonoBehaviour {

	#region Variables

	public static EKGGrid instance = null;

	private Material mat;

	private Material original;

	private Renderer rend;

	public bool fadeIn = false;

	public bool fadeOut = false;

	public Light directionalLight;

	private bool directionalDir;

	private float directionalTimer;

	private float directionalDuration = 0.5f;

	private float currentIntensity = 0.0f;

	public Color originalEmissive;
	#endregion

	void Awake () {
		EKGGrid.instance = this;
	}
	void Start () {
		this.rend = this.gameObject.GetComponent<Renderer>();
		this.original = this.rend.material;
		this.mat = Instantiate<Material>(this.original);
		this.rend.material = mat;
		this.mat.color = Color.clear;
		// Emission is read before it is cleared, so fadeIn has a value to return to.
		this.originalEmissive = this.mat.GetColor("_EmissionColor");
		mat.SetColor("_EmissionColor", Color.clear);
	}

	void Update () {
		float lerpFactor = directionalTimer / directionalDuration;
		if (!this.directionalDir) {
			directionalLight.intensity = Mathf.Lerp(0.7f, 1.5f, lerpFactor);
		} else {
			directionalLight.intensity = Mathf.Lerp(1.5f, 0.7f, lerpFactor);
		}
		
		// The direction flips once the timer passes 0.5 s; any overshoot of lerpFactor past 1 is
		// clamped by Mathf.Lerp.
		if (directionalTimer > directionalDuration) {
			this.directionalDir = !this.directionalDir;
			this.directionalTimer = 0.0f;
		}
		
		directionalTimer += Time.deltaTime;
		if (fadeIn) {
			// Lerping by Time.smoothDeltaTime closes only a fraction of the remaining gap each
			// frame, so the colour approaches its target without reaching it exactly.
			this.mat.SetColor("_EmissionColor", Color.Lerp(this.mat.GetColor("_EmissionColor"), this.originalEmissive, Time.smoothDeltaTime));
			this.mat.color = Color.Lerp(this.mat.color, new Color(this.original.color.r, this.original.color.g, this.original.color.b,1.0f), Time.smoothDeltaTime);
		}
		if (fadeOut) {
			this.mat.color = Color.Lerp(this.mat.color, Color.clear, Time.smoothDeltaTime);
			this.mat.SetColor("_EmissionColor", Color.Lerp(this.mat.GetColor("_EmissionColor"), Color.clear, Time.smoothDeltaTime));
		}
	}
}
