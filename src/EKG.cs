/*
 * Drives an EKG-style intro: pulses spawn at this object's position each second and travel along
 * x, recoloured every frame through the shared currentEKGColor. Once the master audio passes 120 s
 * plus the first listed beat, PulseSequence spikes the middle pulse on each timed beat. Ten
 * seconds after Start, the pulse nearest the world origin is chosen and the main camera is
 * parented under it through a pivot and eased around it, while the other pulses fade and die.
 * After two more tween stages of 6 s and 3 s, the "City" scene loads and this object's root is
 * kept alive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Globalization;

public class EKG : MonoBehaviour {

	#region Variables

	private float ekgTimer;

	private float ekgInterval = 0.8f;

	public GameObject ekgPulsePrefab;

	public static List<EKGPulse> pulses;

	private float pulseInterval = 1.0f;

	private float pulseTimer = -2.2f;

	private bool followingAPulse = false;

	private EKGPulse theFollowedPulse;

	public Color currentEKGColor;

	public static EKG instance = null;

	private bool stopPulsatingWhenPulseIsCloseToMiddle = false;

	/// <summary>
	/// Comma-separated beat times in seconds. The trailing comma yields an empty last element, but
	/// PulseSequence never reaches it because it reads only the first 27 of the 32 values.
	/// </summary>
	private string pulseTiming = "4.108394,4.50955,4.891193,5.294371,5.725845,6.155635,6.562861,6.980885,7.419169,7.867871,8.291594,8.718224,9.140959,9.562964,10.00529,10.41171,10.83421,11.26663,11.70075,12.12573,12.54916,12.9647,13.38628,13.81343,14.24276,14.66858,15.09815,15.53391,15.96237,16.39613,16.82702,17.25354,";
	
	private float firstBeat;

	private int currentBeat;

	private bool pulseTimingActivatedOnce = false;

	private Transform cameraInPulsePivot;

	#endregion
	void Awake () {
		// The static instance and list are set in Awake so that pulses spawned later can read
		// them; a second EKG would replace both.
		instance = this;
		pulses = new List<EKGPulse>();
	}

	void Start () {
		this.firstBeat = float.Parse(this.pulseTiming.Split(',')[0], CultureInfo.InvariantCulture);
		this.ActivateEKGRhythmLine();
		this.StartCoroutine(this.DelayBeforeStartFollowingAPulse(10.0f));
	}

	private IEnumerator PulseSequence() {
		string[] timings = this.pulseTiming.Split(',');
		float allTime = 0.0f;
		
		// Each wait is the difference from the previous listed time, e.g. 4.50955 - 4.108394 =
		// 0.401156 s. The first beat fires at once, because Update starts this coroutine about 0.1
		// s before that beat.
		for (int i = 0; i < 27; i++) {
			string valueString = timings[i];
			float gap = float.Parse(valueString, CultureInfo.InvariantCulture) - allTime;
			allTime = float.Parse(valueString, CultureInfo.InvariantCulture);
			this.currentBeat++;
			if (i != 0)
			{
				yield return new WaitForSeconds(gap);
			}
			this.PulsateClosestToTheMiddle();
		}
	}

	private IEnumerator DelayBeforeStartFollowingAPulse(float seconds) {
		yield return new WaitForSeconds(seconds);
		this.StartFollowingAPulse();
	}


	private void ActivateEKGRhythmLine() {
		this.pulseTimer = 7.0f;
		this.ekgInterval = 1.0f;
		EKGGrid.instance.fadeIn = true;
	}

	private IEnumerator DelayBeforeIEnumeratorSequence(float seconds) {
		yield return new WaitForSeconds(seconds);
		this.StartCoroutine(this.PulsateByIEnumeratorSequence(0.337f));
	}

	/// <summary>
	/// Spikes once, then restarts itself after a random 0.337–0.7337 s wait until
	/// MoveToMiddleLikeAMeteorAfterDelay sets the stop flag.
	/// </summary>
	private IEnumerator PulsateByIEnumeratorSequence(float seconds) {
		this.PulsateClosestToTheMiddle();
		yield return new WaitForSeconds(seconds);
		if (!this.stopPulsatingWhenPulseIsCloseToMiddle) {
			this.StartCoroutine(this.PulsateByIEnumeratorSequence(Random.Range(0.337f, 0.7337f)));
		}
	}

	void Update () {
		// With firstBeat 4.108394, this triggers past 124.008394 s of audio; the flag keeps the
		// sequence from starting again on later frames.
		if (!this.pulseTimingActivatedOnce && DemoProgress.instance.masterAudioSource.time > (120.0f + this.firstBeat - 0.1f)) {
			this.StartCoroutine(this.PulseSequence());
			this.pulseTimingActivatedOnce = true;
		}
		// A fresh random colour each frame, which every unfollowed pulse copies in its own Update.
		this.currentEKGColor = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));
		
		if (!this.followingAPulse) {
			this.ekgTimer += Time.deltaTime;

			// Spawns a pulse every ekgInterval seconds, which is 1 s after
			// ActivateEKGRhythmLine, until a pulse is followed.
			if (this.ekgTimer > this.ekgInterval) {
				this.ekgTimer = 0.0f;
				GameObject inst = Instantiate(this.ekgPulsePrefab, transform.position, transform.rotation);
				EKG.pulses.Add(inst.GetComponent<EKGPulse>());
			}
		}
	}

	/// <summary>
	/// Expects at least one pulse in the list, since the chosen pulse is used without a null check.
	/// </summary>
	private void StartFollowingAPulse() {
		EKGPulse pulseClosestToMiddle = this.GetPulseClosestToMiddle();
		pulseClosestToMiddle.followedPulse = true;

		// The pivot sits at the pulse but keeps the camera's x, and it is parented to the pulse so
		// it travels with it; the camera then goes under the pivot with its local x zeroed before
		// the tweens start.
		this.cameraInPulsePivot = new GameObject("CameraInPulseTransform").transform;
		Vector3 pos = pulseClosestToMiddle.transform.position;
		pos.x = Camera.main.transform.position.x;
		this.cameraInPulsePivot.position = pos;
		this.cameraInPulsePivot.parent = pulseClosestToMiddle.transform;
		Camera.main.transform.parent = this.cameraInPulsePivot;
		Vector3 currentLocalCameraPos = Camera.main.transform.localPosition;
		currentLocalCameraPos.x = 0.0f;
		Camera.main.transform.localPosition = currentLocalCameraPos;

		iTween.MoveTo(this.cameraInPulsePivot.gameObject, iTween.Hash("position", currentLocalCameraPos, "islocal", true, "easetype", iTween.EaseType.easeInSine, "time", 1f));
		iTween.RotateTo(this.cameraInPulsePivot.gameObject, iTween.Hash("rotation", new Vector3(0.0f, 60.0f, 0.0f), "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "time", 6.0f));
		iTween.MoveTo(this.cameraInPulsePivot.gameObject, iTween.Hash("position", new Vector3(-0.75f, 0.0f, 1.36f), "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "time", 6.0f));

		this.theFollowedPulse = pulseClosestToMiddle;
		EKGPulse.theFollowInstance = theFollowedPulse;

		// Setting this ends pulse spawning in Update, and from here on GetPulseClosestToMiddle
		// always returns the followed pulse.
		this.followingAPulse = true;
		EKGGrid.instance.fadeIn = false;
		EKGGrid.instance.fadeOut = true;


		this.StartCoroutine(this.MoveToMiddleLikeAMeteorAfterDelay(6.0f));
		

		// Every other pulse fades through deminish and is destroyed after 7 s. The list is then
		// replaced so it holds only the followed pulse, and when the others are destroyed their
		// OnDestroy removals find nothing in the new list.
		foreach (EKGPulse pulse in EKG.pulses) {
			if (pulse != this.theFollowedPulse) {
				pulse.deminish = true;
				Destroy(pulse.gameObject, 7.0f);
			}
		}
		EKG.pulses = new List<EKGPulse>();
		EKG.pulses.Add(this.theFollowedPulse);
	}

	private IEnumerator MoveToMiddleLikeAMeteorAfterDelay(float seconds) {
		// A real-time wait, so Time.timeScale does not stretch these 6 s.
		yield return new WaitForSecondsRealtime(seconds);
		this.stopPulsatingWhenPulseIsCloseToMiddle = true;

		iTween.RotateTo(this.cameraInPulsePivot.gameObject, iTween.Hash("rotation", new Vector3(5.0f, 90.0f, 0.0f), "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "time", 3.0f));

		iTween.MoveTo(this.cameraInPulsePivot.gameObject, iTween.Hash("position", new Vector3(-0.7f, 0.0f, 0.0f), "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "time", 3.0f));
		
		this.StartCoroutine(this.GoToNextScene(3.0f));
	}

	private IEnumerator GoToNextScene(float delay) {
		yield return new WaitForSeconds(delay);
		// This object's root survives the load. Every transform under the main camera is destroyed
		// at once except the camera itself, which goes 1 s later.
		DontDestroyOnLoad(this.transform.root.gameObject);
		GameObject cameraMain = Camera.main.gameObject;
		foreach (Transform t in cameraMain.GetComponentsInChildren<Transform>()) {
			if (Camera.main.transform != t) {
				Destroy(t.gameObject);
			} else {
				Destroy(t.gameObject, 1.0f);
			}
		}
		SceneManager.LoadScene("City");
	}

	private void PulsateClosestToTheMiddle() {
		if (this.GetPulseClosestToMiddle() != null) {
			this.GetPulseClosestToMiddle().Pulsate();
		}
	}

	/// <summary>
	/// Picks the pulse nearest the world origin, starting from a bound of 7777, so a pulse farther
	/// away is never chosen. An empty list gives null unless a pulse is already followed, which
	/// always wins.
	/// </summary>
	private EKGPulse GetPulseClosestToMiddle() {
		EKGPulse pulseClosestToMiddle = null;
		float lowestDistance = 7777;
		float distance = 0.0f;
		for (int i = 0; i < pulses.Count; i++) {
			distance = Vector3.Distance(pulses[i].transform.position, Vector3.zero);
			if (distance < lowestDistance) {
				lowestDistance = distance;
				pulseClosestToMiddle = pulses[i];
			}
		}
		if (this.theFollowedPulse != null) {
			pulseClosestToMiddle = this.theFollowedPulse;
		}
		return pulseClosestToMiddle;
	}
}
