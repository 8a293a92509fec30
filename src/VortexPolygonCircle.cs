using UnityEngine;
using System.Collections;

public class VortexPolygonCircle : MonoBehaviour {
	//	Private Variables
	private Vector3 originalLocalScale;
	private VortexPolygon[] allVortexPolygons;

	//	Public Variables
	public float delayUntilTrigger = 14.0f;

	//	Private Functions
	void Awake() {
		originalLocalScale = transform.localScale;

		SetAllRenderersTo(false);

		foreach(Renderer r in gameObject.GetComponentsInChildren<Renderer>()) {
			// Each renderer's parent gets a VortexPolygon, so every renderer must have a parent,
			// and siblings sharing one parent add several components.
			r.transform.parent.gameObject.AddComponent<VortexPolygon>();
		}

		// Collected after the components are added, so shooting picks from every polygon,
		// duplicates included.
		allVortexPolygons = gameObject.GetComponentsInChildren<VortexPolygon>();

		StartCoroutine(ScaleUp(delayUntilTrigger));
	}

	IEnumerator ScaleUp(float delay) {
		yield return new WaitForSeconds(delay);

		SetAllRenderersTo(true);

		// Starting from zero scale makes the appearance grow out of nothing rather than jump from
		// the last collapsed shape.
		transform.localScale = Vector3.zero;

		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(35, 35, 35), "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "time", 1.0f, "oncomplete", "CompletedScaleUp"));
	}

	void CompletedScaleUp() {
		// Collapses X and Y to zero while stretching Z, so the shape ends flat.
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0, 0, 3500), "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "time", 0.75f));

		// Restarts the whole cycle, so the circle reappears every delayUntilTrigger plus the
		// 1 second of growing.
		StartCoroutine(ScaleUp(delayUntilTrigger));
	}

	IEnumerator StartShootingWildly(float delay) {
		yield return new WaitForSeconds(delay);

		ShootRandomVortexPolygon();

		StartCoroutine(StartShootingWildly(0.1337f));
	}

	void SetAllRenderersTo(bool boolean) {
		foreach(Renderer r in gameObject.GetComponentsInChildren<Renderer>()) {
			r.enabled = boolean;
		}
	}

	void ShootRandomVortexPolygon() {
		// Random.Range with int bounds excludes the upper bound; an empty array would throw here.
		VortexPolygon randomPolygon = allVortexPolygons[Random.Range(0, allVortexPolygons.Length)];

		randomPolygon.ShootAway();
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
