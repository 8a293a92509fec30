/*
 * Controls one EKG pulse: it moves along directionVector at 7 units per second and spikes its
 * first child on Pulsate. It colours its own material copy from EKG.instance, randomly when
 * followed, or fades it out once deminish is set. Unfollowed pulses destroy themselves 20 units
 * past their spawn x, and each pulse removes itself from EKG.pulses when destroyed.
 * CreateDualPulsors clones the trail holder into City pulsors and schedules the City floor
 * fade-in.
 */
using UnityEngine;
using System.Collections;

public class EKGPulse : MonoBehaviour
{
	#region Variables

	private Transform _transform;

	private Vector3 startPosition;

	private Vector3 endPosition;

	public bool followedPulse;

	public static EKGPulse theFollowInstance = null;

	public bool deminish;

	private Renderer rend;

	private Material mat;

	private Material original;

	/// <summary>
	/// Negated left is (1, 0, 0), so by default pulses move toward +x.
	/// </summary>
	private Vector3 directionVector = -Vector3.left;
	
	#endregion

	public void SetDirectionVector(Vector3 target) {
		this.directionVector = target;
	}

	void Awake () {
		// This is true here only if the prefab already has followedPulse set; EKG sets the static
		// itself when it picks a pulse.
		if (this.followedPulse) {
			theFollowInstance = this;
		}
		
		this._transform = transform;
		this.startPosition = this._transform.position;
		this.endPosition = this.startPosition;
		this.endPosition.x += 20.0f;

		this.rend = this.gameObject.GetComponentInChildren<Renderer>();
		this.original = this.rend.material;
		this.mat = Instantiate<Material>(this.original);
		this.rend.material = mat;
	}

	public void StartCity() {
		
	}

	public void CreateDualPulsors(float delay, float duration) {
		TrailRenderer toDie = this.gameObject.GetComponentInChildren<TrailRenderer>();
		// Makes 14 clones of the trail's parent as its siblings, lined up along local z from -3.25
		// to 3.25 in steps of 0.5 (i = 13 gives -3.25 + 6.5).
		for (int i = 0; i < 14; i++) {
			GameObject newPulsor = Instantiate(toDie.transform.parent.gameObject ,toDie.transform.parent.position, toDie.transform.parent.rotation, toDie.transform.parent.parent);
			CityPulsor cityPulsor = newPulsor.AddComponent<CityPulsor>();
			cityPulsor.LerpToTargetLocalPosition(new Vector3(0.0f, 0.0f, -3.25f + i * 0.5f));
		}
		this.StartCoroutine(this.StartFadingInFloor(delay, duration));
		Destroy(toDie.gameObject, 0.5f);
	}

	private IEnumerator StartFadingInFloor(float delay, float duration) {
		yield return new WaitForSeconds(delay);

		foreach( Transform wireFrame in City.instance.floorWireFrames) {
			wireFrame.gameObject.GetComponent<WireFrameProgresser>().StartFadingIn(duration);
		}
	}

	public void Pulsate(bool useZDirection = false) {
		float heightPower = Random.Range(0.8f, 3.75337f);
		float animationLength = Random.Range(0.25f, 0.5f);
		// The first child's y and z are reset to the spawn world values before the punch, so
		// repeated calls start from the same baseline. The amplitude is 0.8–3.75337 and the length
		// 0.25–0.5 s.
		Vector3 newLocalPos = this.transform.GetChild(0).position;
		newLocalPos.y = this.startPosition.y;
		newLocalPos.z = this.startPosition.z;
		this.transform.GetChild(0).position = newLocalPos;
		if (!useZDirection) {
			iTween.PunchPosition(this.transform.GetChild(0).gameObject, iTween.Hash("y", heightPower, "time", animationLength));
		} else {
			iTween.PunchPosition(this.transform.GetChild(0).gameObject, iTween.Hash("z", heightPower, "time", animationLength));
		}
	}
	
	void Update () {
		this._transform.Translate((this.directionVector) * (Time.smoothDeltaTime * 7.0f));
		if (!this.deminish) {
			if (!this.followedPulse) {
				this.mat.color = EKG.instance.currentEKGColor;

				if (this._transform.position.x > this.endPosition.x) {
					Destroy(this.gameObject);
				}
			} else {
				this.mat.color = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));
			}
		} else {
			this.mat.color = Color.Lerp(this.mat.color, Color.clear, Time.smoothDeltaTime * 2.0f);
		}
	}

	void OnDestroy() {
		if (EKG.pulses != null) {
			EKG.pulses.Remove(this);
		}
		// Both materials are this pulse's own copies.
		Destroy(this.mat);
		Destroy(this.original);
	}
}
