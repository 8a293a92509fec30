/*
 * Syncs the vortex visuals to the music. Once the master audio passes a set time, a coroutine
 * walks through the beat timings and, on each beat, plays polygon shapes, pulses the VortexEye, or
 * starts and later eases out the camera wiggle. Update carries the wiggle ramps between beats.
 * Nothing happens unless isRealSceneVortex is set.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class VortexCameraController : MonoBehaviour
{
    CC_Wiggle wiggle;
    bool startWiggle;
    float wiggleTimer;
    float wiggleDuration = 7;
    float wiggleSpeedTarget;
    float wiggleScaleTarget;

    float wiggleSpeedStart;
    float wiggleScaleStart;


    public VortexPolygonShape[] allVortexPolygonShapes;

    public bool isRealSceneVortex;


    /// <summary>
    /// Comma-separated beat times in seconds, parsed with the invariant culture so the decimal
    /// point reads the same on every locale.
    /// </summary>
    string bounceTimingString = "2.958629,3.837108,4.702538,5.536918,6.391802,7.303483,8.12639,8.967786,9.82684,10.69541,11.586,12.40076,13.24808,14.09827,14.93173,15.83141,16.71185,17.58337,18.38571,19.2387,20.12736,20.99055,21.82221,22.68331,23.54046,24.35729,25.23743,26.1006,26.95272,27.76493,28.64363,29.51878,30.38512,31.23043,32.08946,32.95272,33.75677,34.64351,35.4649,36.33827,37.25716,38.15022,39.03959,39.91663,40.76257,41.65461,42.51165,43.34987,44.22704,44.98125,45.85481,46.72005,47.5421,48.39796,49.21344,50.08315,50.92906,51.80437,52.66179,53.53633,54.37179,55.20783,56.08,56.95293,57.80113,58.64747,59.48446,60.31704,61.25387,62.12794,62.96712,63.84879,64.71797,65.5807,66.45592,67.36596,68.20618,69.01205,69.89721,70.70944,71.5612,72.38505,73.26756";
    int currentBeat;

    bool startMusicTimings;

    int currentShape;
    float firstBeat;

    void Awake()
    {
        if (isRealSceneVortex)
        {
            // The wiggle stays disabled until beat 39, and its starting speed and scale are kept
            // as the first ramp's start values.
            wiggle = gameObject.GetComponent<CC_Wiggle>();
            wiggle.enabled = false;
            wiggleSpeedStart = wiggle.speed;
            wiggleScaleStart = wiggle.scale;
            allVortexPolygonShapes = gameObject.GetComponentsInChildren<VortexPolygonShape>();
        }
    }

    void Start()
    {
        if (isRealSceneVortex)
        {
            firstBeat = float.Parse(bounceTimingString.Split(',')[0], CultureInfo.InvariantCulture);
        }
    }

    private IEnumerator PlayFirstTriangle(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        // Plays the "Triangle" shape after the given delay.
        PlayShape("Triangle", 1.0f);
    }

    IEnumerator VortexPolygonShapeSequence()
    {
        string[] timings = bounceTimingString.Split(',');
        float f;
        float allTime = 0.0f;

        for (int i = 0; i < timings.Length; i++)
        {
            string s = timings[i];
            // Waits run from beat to beat. For example, the first two entries give 3.837108 -
            // 2.958629, a wait of about 0.878 s before beat 1.
            f = float.Parse(s, CultureInfo.InvariantCulture) - allTime;

            allTime = float.Parse(s, CultureInfo.InvariantCulture);

            if (i == 0)
            {
                // The first entry only sets the reference time, because the sequence starts on
                // that beat.
                continue;
            }

            // The count goes up before the wait, so after waiting currentBeat equals i.
            currentBeat++;
            yield return new WaitForSeconds(f);

            // Beats 17, 21, 25 and 29 play "Sun", beat 39 starts the wiggle, and beat 52 eases it
            // out. Any other beat below 32 plays the next shape in the cycle.
            if (currentBeat==17)
            {
                PlayShape("Sun", 0.9f);
            }
            else if (currentBeat == 21)
            {
                PlayShape("Sun", 0.9f);
            }
            else if (currentBeat == 25)
            {
                PlayShape("Sun", 0.9f);
            }
            else if (currentBeat == 29)
            {
                PlayShape("Sun", 0.9f);
            }
            else if (currentBeat == 39)
            {

                startWiggle = true;
                // Ramps the wiggle from its starting values to speed 30 and scale 12 over one
                // second.
                wiggleSpeedTarget = 30;
                wiggleScaleTarget = 12.0f;

                wiggleDuration = 1;
                wiggleTimer = 0;
                wiggle.enabled = true;
            }
            else if (currentBeat == 52)
            {
                // The ease-out starts from the current targets and goes to zero over 9 seconds.
                wiggleSpeedStart = wiggleSpeedTarget;
                wiggleScaleStart = wiggleScaleTarget;

                wiggleSpeedTarget = 0;
                wiggleScaleTarget = 0;

                wiggleDuration = 9;
                wiggleTimer = 0;
            }
            else if(currentBeat<32)
            {
                PlayNextShape(0.9f);
            }

            // This check is separate from the one above, so a beat can both play a shape and drive
            // the eye. Beats 48 to 62, including 52, also play the next shape.
            if (currentBeat < 31)
            {
                VortexEye.instance.PulsateUp(0.9f, 0.5f);
            }
            else if (currentBeat == 31)
            {
                VortexEye.instance.SwayEyeFront();
                VortexEye.instance.ActivateLazorsAndSpin();
            }
            else if (currentBeat >= 48 && currentBeat <= 62)
            {
                PlayNextShape(0.9f);
            }
        }
    }

	void PlayNextShape(float duration)
    {
        if (currentShape == 0)
        {
            PlayShape("Triangle", duration);
        }
        else if (currentShape == 1)
        {
            PlayShape("Square", duration);
        }
        else if (currentShape == 2)
        {
            PlayShape("Eclipse", duration);
        }
        else if (currentShape == 3)
        {
            PlayShape("Cross", duration);
        }
        else if (currentShape == 4)
        {
            PlayShape("Star", duration);
        }
        else if (currentShape == 5)
        {
            PlayShape("Heart", duration);
        }
        else if (currentShape == 6)
        {
            PlayShape("Money", duration);
        }

        currentShape++;

        // Cycles through the seven names from 0 to 6 and wraps back to Triangle.
        if(currentShape == 7)
        {
            currentShape = 0;
        }
    }

    void PlayShape(string shapeName, float duration)
	{
		foreach(VortexPolygonShape vShape in allVortexPolygonShapes)
		{
			// Only the first shape whose name contains the text is scaled, and a name with no
			// match does nothing.
			if (vShape.name.Contains (shapeName)) 
			{
                vShape.ScaleUp (duration);
				break;
			}
		}
	}

    // Update is called once per frame
    void Update()
    {
        if (isRealSceneVortex && !startMusicTimings)
        {
            // Starts once, when playback passes 24.74 s plus the first beat time.
            if (DemoProgress.instance.masterAudioSource.time > 24.74f + firstBeat)
            {
                startMusicTimings = true;
                StartCoroutine(VortexPolygonShapeSequence());
            }
        }

        if (startWiggle)
        {
            wiggleTimer += Time.deltaTime;

            float t = wiggleTimer / wiggleDuration;

            // Mathf.Lerp clamps t, so once the ramp ends, speed and scale hold at their targets.
            wiggle.scale = Mathf.Lerp(wiggleScaleStart, wiggleScaleTarget, t);
            wiggle.speed = Mathf.Lerp(wiggleSpeedStart, wiggleSpeedTarget, t);
        }
	}
}
