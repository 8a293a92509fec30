/*
 * Palms add themselves to a static list and start at zero scale. Every frame they turn toward the
 * camera with their pitch mirrored. Growing needs both StartLivingWithScale(true) and
 * SetToScaleInFromZero; with only the first, the scale is left as it is.
 * StartLivingWithScale(false) eases the palm back to zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class CityPalm : MonoBehaviour
{
	public static List<CityPalm> allPalms;
	Transform targetTransform;
	Vector3 originalLocalScale;
	
	void Awake()
	{
		// Reads CityCamera.instance, so CityCamera's Awake must have run first.
		targetTransform = CityCamera.instance.transform;
		if (allPalms == null)
		{
			allPalms = new List<CityPalm>();
		}
		allPalms.Add(this);
		originalLocalScale = transform.localScale;
		
		transform.localScale = Vector3.zero;
	}
	
	public void FadeOutAndKill()
	{
		originalLocalScale = Vector3.zero;
		Destroy(gameObject, 4f);
	}
	
	void OnDestroy()
	{
		allPalms.Remove(this);
	}
	
	bool scaleToOriginalScale;
	public void StartLivingWithScale(bool boolean = true)
	{
		startLivingWithScale = boolean;
	}
	bool startLivingWithScale;
	
	public void SetToScaleInFromZero()
	{
		scaleToOriginalScale = true;
		transform.localScale = Vector3.zero;
	}
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.LookAt(targetTransform);
		Vector3 rotate = transform.rotation.eulerAngles;
		// Negating the pitch from LookAt tilts the palm the opposite way vertically.
		rotate.x = -rotate.x;
		transform.rotation = Quaternion.Euler(rotate);
		
		if (startLivingWithScale)
		{
			if (scaleToOriginalScale)
			{
				transform.localScale = Vector3.Lerp(transform.localScale, originalLocalScale, Time.smoothDeltaTime * 1);
			}
		}
		else 
		{
			transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.smoothDeltaTime * 1);

		}
	}
}
