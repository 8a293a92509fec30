/*
 * Hides its child renderers on Start and shows them again when some other code calls ScaleUp.
 * ScaleUp then grows the object from zero to a uniform local scale of 35 and flattens it by
 * collapsing X and Y while stretching Z. ScaleUp must run first because it sets both phase
 * durations that the iTween callback reads.
 */
using UnityEngine;

public class VortexPolygonShape : MonoBehaviour {
	//	Private Variables
	private float scaleUpDuration;
	private float scaleDownDuration;

	//	Private Functions
	// Use this for initialization
	void Start () {
		SetAllRenderersTo(false);
	}

	public void ScaleUp(float totalDuration) {
		// For example, a total of 2 seconds gives 0.84 seconds of shrinking and 1.16 seconds of
		// growing.
		scaleDownDuration = totalDuration * 0.42f;
		scaleUpDuration = totalDuration - scaleDownDuration;

		SetAllRenderersTo(true);

		transform.localScale = Vector3.zero;

		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(35, 35, 35), "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "time", scaleUpDuration, "oncomplete", "CompletedScaleUp"));
	}

	void CompletedScaleUp() {
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0, 0, 3500), "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "time", scaleDownDuration, "oncomplete", "CompletedScaleUp"));
	}

	void SetAllRenderersTo(bool boolean) {
		foreach(Renderer r in gameObject.GetComponentsInChildren<Renderer>()) {
			r.enabled = boolean;
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
