/*
 * Tweens this object's local y scale to 1.9 over 1 s, then, through iTween oncomplete callbacks
 * that call methods by name, slides it linearly to local x 20 over 3.1337 s and destroys it.
 */
using UnityEngine;

public class EKGFadeIn : MonoBehaviour {

	#region Variables

	private Transform _transform;

	#endregion

	void Awake () {
		this._transform = transform;
	}
	void Start () {
		iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(this._transform.localScale.x, 1.9f, this._transform.localScale.z), "islocal", true, "easetype", iTween.EaseType.easeOutSine, "time", 1.0f, "oncomplete", "CompleteScaleTween"));
	}

	private void CompleteScaleTween() {
		iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(20.0f, this.transform.localPosition.y, this.transform.localPosition.z), "islocal", true, "easetype", iTween.EaseType.linear, "time", 3.1337f, "oncomplete", "CompletedMoveOut"));
	}

	private void CompletedMoveOut() {
		Destroy(this.gameObject);
	}

	void Update () {
	
	}
}
