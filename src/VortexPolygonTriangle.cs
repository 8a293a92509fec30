using UnityEngine;
using System.Collections;

public class VortexPolygonTriangle : MonoBehaviour {
	//	Public Variables
	public float delayUntilTrigger = 7.0f;

	//	Private Functions
	// Use this for initialization
	void Start () {
		SetAllRenderersTo(false);
		// The first appearance comes after delayUntilTrigger seconds, 7 by default.
		StartCoroutine(ScaleUp(delayUntilTrigger));
	}

	IEnumerator ScaleUp(float delay) {
		yield return new WaitForSeconds(delay);

		SetAllRenderersTo(true);

		transform.localScale = Vector3.zero;

		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(35, 35, 35), "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "time", 1.0f, "oncomplete", "CompletedScaleUp"));
	}

	void CompletedScaleUp() {
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0, 0, 3500), "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "time", 0.75f));

		// Loops the cycle; each pass takes the delay plus the 1 second of growing.
		StartCoroutine(ScaleUp(delayUntilTrigger));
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
