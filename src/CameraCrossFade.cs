using System.Collections;
using UnityEngine;

/// <summary>
/// Singleton. Blends from camera1 to camera2 over fadeTime; both render while the blend runs, and at
/// its end camera2 alone is enabled. BookCameraController counts on a fadeTime of 3.
/// </summary>
public class CameraCrossFade : MonoBehaviour
{
	public static CameraCrossFade instance = null;

	public Camera camera1;
	public Camera camera2;
	public float fadeTime = 3f;

	void Awake()
	{
		instance = this;
	}

	public void FadeToCamera2()
	{
		StartCoroutine(CrossFade());
	}

	IEnumerator CrossFade()
	{
		camera2.enabled = true;
		yield return new WaitForSeconds(fadeTime);
		camera1.enabled = false;
	}
}
