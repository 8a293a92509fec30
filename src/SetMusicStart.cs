/*
 * On Awake, seeks this object's AudioSource to timeToStartOn. Each Space press then logs and
 * records the elapsed seconds, and all recorded values are written comma-separated to a file when
 * the object is destroyed.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SetMusicStart : MonoBehaviour
{

	private float timerDbg = 0.0f;
	public List<float> timings;

	public float timeToStartOn = 23;

	private void Awake()
	{
		timings = new List<float>();
		gameObject.GetComponent<AudioSource>().time = timeToStartOn;
	}

	// Use this for initialization
	private void Start()
	{

	}

	// Update is called once per frame
	private void Update ()
	{
		// This counts from this object's first Update, not from the audio position.
		timerDbg += Time.deltaTime;

		if (Input.GetKeyDown(KeyCode.Space))
		{
			timings.Add(timerDbg);
			Debug.Log(timerDbg);
		}
	}

	private void OnDestroy()
	{
		Debug.Log("this happends");
		string timingsText = string.Empty;
		foreach (float t in timings)
		{
			timingsText += t + ",";
		}
		File.WriteAllText("C:/dump/timings.txt", timingsText);
	}

}
