using UnityEngine;

public class VortexPolygon : MonoBehaviour {
	//	Private Variables

	private bool shootAway;

	// Use this for initialization
	void Start () {
	}

	public void ShootAway()	{
		// The child renderer is switched back on because the parent circle hides every renderer at
		// start and may not yet have re-enabled it.
		gameObject.GetComponentInChildren<Renderer>().enabled = true;
		shootAway = true;
	}

	// Update is called once per frame
	void Update () {
		if(shootAway){
			// Moves down the local Y axis at 17 units per second, every frame, with no stopping
			// point.
			transform.Translate(0, -Time.smoothDeltaTime * 17, 0);
		}
	}
}
