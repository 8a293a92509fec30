/*
 * Fades one floor tile's copied material from transparent to its original colour once
 * StartFadingIn is called. It also recycles the tile: when the tile falls 50 units behind the
 * camera in x, it moves to 50 beyond the last tile in City.instance.floorWireFrames and becomes
 * that list's last entry.
 */
using UnityEngine;

public class WireFrameProgresser : MonoBehaviour {

	#region Variables

	private Transform _transform;

	private Color originalColor;

	private Color startColor;

	private Material mat;

	private float timer;

	private float fadeDuration = 5.0f;

	public bool startFadeIn;

	#endregion

	public void StartFadingIn(float duration) {
		this.fadeDuration = duration;
		this.startFadeIn = true;
		foreach (CityPalm palm in this.gameObject.GetComponentsInChildren<CityPalm>()) {
			palm.SetToScaleInFromZero();
		}
	}

	void Awake () {
		this._transform = transform;
	}

	public void FadeOutAndKill(float secondsBeforeKill) {
		this.timer = 0.0f;
		// Swaps the lerp ends so Update runs from the current colour to transparent over
		// secondsBeforeKill, though Update lerps only while startFadeIn is set.
		this.originalColor = this.startColor;
		this.startColor = this.mat.color;
		this.fadeDuration = secondsBeforeKill;
		foreach (CityPalm palm in this.gameObject.GetComponentsInChildren<CityPalm>()) {
			palm.FadeOutAndKill();
		}
		Destroy(this.gameObject, secondsBeforeKill);
	}

	void Start () {
		this.mat = this.gameObject.GetComponent<Renderer>().material;
		this.mat = Instantiate<Material>(this.mat);
		this.originalColor = this.mat.color;
		this.startColor = this.originalColor;
		this.startColor.a = 0.0f;
		this.mat.color = startColor;
		this.gameObject.GetComponent<Renderer>().material = this.mat;
		foreach (CityPalm palm in this.gameObject.GetComponentsInChildren<CityPalm>()) {
			palm.transform.GetChild(0).localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
		}
	}
	void Update () {
		if (this.startFadeIn) {
			timer += Time.deltaTime;
			// lerpFactor passes 1 after fadeDuration, and Color.Lerp clamps it, holding the end
			// colour.
			float lerpFactor = timer / fadeDuration;
			this.mat.color = Color.Lerp(startColor, originalColor, lerpFactor);
		}
		// nytt golv här !
		if (this._transform.position.x + 50.0f < Camera.main.transform.position.x) {
			if (this.startFadeIn) {
				foreach (CityPalm palm in this.gameObject.GetComponentsInChildren<CityPalm>()) {
					palm.SetToScaleInFromZero();
				}
			}
			var otherWireFrames = City.instance.floorWireFrames;
			otherWireFrames.Remove(this.transform);
			// Needs another tile left in the list after this one is removed; for example, a last
			// tile at x 100 puts this one at x 150.
			var currentPos = otherWireFrames[otherWireFrames.Count - 1].position;
			currentPos.x += 50.0f;
			this._transform.position = currentPos;
			otherWireFrames.Add(this.transform);
			
		}
	}
}
