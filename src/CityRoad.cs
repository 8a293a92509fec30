/*
 * Eases the road along x toward a target once StartFollowingTargetTransform shows its renderer.
 * Start defaults the target to the EKGPulse follow instance. SetToEndPositionAndKillScript snaps
 * local x to 275 and removes only this component, so the road stays visible.
 */
using UnityEngine;


public class CityRoad : MonoBehaviour 
{
	Transform targetTransformToFollow;
	bool followTarget = false;
	public static CityRoad instance = null;
	
	void Awake()
	{
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		targetTransformToFollow = EKGPulse.theFollowInstance.transform;
	}
	
	public void StartFollowingTargetTransform(Transform target)
	{
		targetTransformToFollow = target;
		followTarget = true;
		gameObject.GetComponent<Renderer>().enabled = true;

	}
	
	public void SetToEndPositionAndKillScript()
	{
		transform.localPosition = new Vector3(275f, transform.localPosition.y, transform.localPosition.z);
		followTarget = false;
		Destroy(this);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (followTarget)
		{
			Vector3 newPos = transform.position;
		
			newPos.x = targetTransformToFollow.position.x;
	
			// Exponential easing on x only, at half of smoothDeltaTime per frame; y and z are left
			// unchanged.
			transform.position =   Vector3.Lerp(transform.position, newPos, Time.smoothDeltaTime * 0.5f);
		}
	}
}
