/*
 * Moves this object along its local x at 7 units per second and snaps it back to its start once
 * its world x passes the start plus 20.
 */
using UnityEngine;

public class EKGMover : MonoBehaviour
{
	#region Variables

	private Transform _transform;

	private Vector3 startPosition;
	
	private Vector3 endPosition;

	#endregion
	void Start () {
		this._transform = transform;
		this.startPosition = this._transform.position;
		this.endPosition = this.startPosition;
		this.endPosition.x += 20.0f;
	}

	void Update () {
		this._transform.Translate((Time.smoothDeltaTime * 7.0f) , 0.0f,0.0f);
		if (this._transform.position.x > this.endPosition.x) {
			this._transform.position = startPosition;
		}
	}
}
