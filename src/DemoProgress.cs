/*
 * Runs the demo's scene sequence and an optional debug overlay. Awake registers the static
 * instance, finds the child AudioSource and seeks it to timeToStartOn. Start keeps the object
 * alive across scene loads and finds the TIMER and FPS texts by name. Each Return press loads the
 * next name in levels. With saveTimingsToDisk, B presses record elapsed seconds, written out on
 * destroy; with dbgDemo, the overlay shows smoothed FPS and the music position.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DemoProgress : MonoBehaviour
{
	public static DemoProgress instance = null;
	public AudioSource masterAudioSource;
	private string[] levels = { "Vortex", "Epileptic", "REDQUAD", "QetaBalls", "EKG" };
	private int levelIndex = 0;
	public float timeToStartOn = 0.0f;

	private float timerDbg = 0.0f;
	public List<float> timings;

	public bool saveTimingsToDisk = false;


	public bool dbgDemo = false;


	private float time;
	private Text timer;
	private Text fps;
	private float deltaFps;



	private void Awake()
	{
		instance = this;
		instance.masterAudioSource = gameObject.GetComponentInChildren<AudioSource>();
		timings = new List<float>();
        instance.masterAudioSource.time = timeToStartOn;
	}



	private void Start()
	{
        DontDestroyOnLoad(gameObject);
		Text[] texts = gameObject.GetComponentsInChildren<Text>();
		foreach (Text text in texts)
		{
			if (text.transform.name == "TIMER")
			{
				timer = text;
			}
			else if (text.transform.name == "FPS")
			{
				fps = text;
			}
		}

	}

	void Update()
	{
        if(saveTimingsToDisk)
        {
            timerDbg += Time.deltaTime;

            if (Input.GetKeyDown(KeyCode.B))
            {
                timings.Add(timerDbg);
                Debug.Log(timerDbg);
            }
        }
        if(dbgDemo)
        {
            // This is a moving average of frame time with weight 0.1, starting from 0; steady 0.02
            // s frames converge toward 0.02, shown as "50 FPS".
            deltaFps += (Time.deltaTime - deltaFps) * 0.1f;

            if (fps != null)
            {
                fps.text = (Mathf.Floor(1.0f / deltaFps)).ToString("00") + " FPS";

                time = instance.masterAudioSource.time;
                string minutes = Mathf.Floor(time / 60).ToString("00");
                string seconds = Mathf.Floor(time % 60).ToString("00");
                // These are hundredths, not milliseconds: 65.437 s gives 6543.7 % 100 = 43, shown
                // as "01:05:43".
                string milliseconds = Mathf.Floor(time * 100 % 100).ToString("00");
                timer.text = minutes + ":" + seconds + ":" + milliseconds;
            }
        }

        if (Input.GetKeyDown(KeyCode.Return) && levelIndex < levels.Length)
        {
            // Load happens before the increment, so the first Return loads "Vortex". Presses after
            // the fifth load nothing.
            SceneManager.LoadScene(levels[levelIndex]);
            levelIndex += 1;
        }
	}


    private void OnDestroy()
    {

        if(saveTimingsToDisk)
        {
            string timingsText = string.Empty;
            foreach (float t in timings)
            {
                // Every value, including the last, is followed by a comma, as in "1.5,3.2,".
                timingsText += t + ",";
            }
            File.WriteAllText("C:/dump/timings.txt", timingsText);
        }

    }


}
