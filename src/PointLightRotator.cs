using UnityEngine;

public class PointLightRotator : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Adds 270 degrees per second around local y, keeping x and z.
		transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles.x,transform.localRotation.eulerAngles.y + Time.smoothDeltaTime * 270,transform.localRotation.eulerAngles.z);
	}
}
