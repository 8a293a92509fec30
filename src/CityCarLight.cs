using UnityEngine;

public class CityCarLight : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	/// <summary>
	/// Over 5 s the light eases to targetPosition in its parent's space. The completion callback
	/// does nothing.
	/// </summary>
	public void LerpToTargetLocalPosition(Vector3 targetPosition)
	{
		iTween.MoveTo(gameObject, iTween.Hash("position", targetPosition, "islocal", true, "easetype", iTween.EaseType.easeInOutSine,
		                                      "time", 5f  , "oncomplete", "CompleteLerpToTargetLocalPosition"));
	}
	
	void CompleteLerpToTargetLocalPosition()
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
