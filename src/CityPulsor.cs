/*
 * Shrinks the trail's width from its starting value to 0.1 over 2.5s. LerpToTargetLocalPosition
 * eases the object to a local target over 2.5s. iTween then calls the completion method by name,
 * which sends it to local x 100 over 5s, keeping y and z, and finally destroys the object.
 */
using UnityEngine;

public class CityPulsor : MonoBehaviour 
{
	TrailRenderer tRend;
	
	void Awake()
	{
		tRend = gameObject.GetComponentInChildren<TrailRenderer>();
		startWidth = tRend.widthMultiplier;

	}
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	public void LerpToTargetLocalPosition(Vector3 targetPosition)
	{
		iTween.MoveTo(gameObject, iTween.Hash("position", targetPosition, "islocal", true, "easetype", iTween.EaseType.easeInOutSine,
		                                      "time", 2.5f  , "oncomplete", "CompleteLerpToTargetLocalPosition"));
	}

	void CompleteLerpToTargetLocalPosition()
	{
		Vector3 targetPosition = transform.localPosition;
		
		targetPosition.x = 100f;
		iTween.MoveTo(gameObject, iTween.Hash("position", targetPosition, "islocal", true, "easetype", iTween.EaseType.easeInOutSine,
		                                      "time", 5f  , "oncomplete", "CompletedCompletedLerpToTargetLocalPosition"));
	}
	
	void CompletedCompletedLerpToTargetLocalPosition()
	{
		Destroy(gameObject);
	}
	
	float widthTimer;
	float widthDuration = 2.5f;
	float startWidth;
	float targetWidth = 0.1f;
	
	// Update is called once per frame
	void Update () 
	{

		
		widthTimer+= Time.deltaTime;
		float lerpValue = widthTimer / widthDuration;
		tRend.widthMultiplier = Mathf.Lerp(startWidth, targetWidth, lerpValue);
		
	}
}
