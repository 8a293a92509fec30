/*
 * Times the end of the scene. After 27 s it fades in the credits background and, 4 s later, the
 * credit texts. At 47 s the application quits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class QetaballCamera : MonoBehaviour
{
    bool hasFadeOutGraphicsOnce;
    private float creditsTimer = 27.0f;
    bool startFadeOutMusic;

    void Start()
    {
        
    }

    private IEnumerator DelayFadeInCreditsText(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        Credits.instance.FadeInTexts();
    }

    // Update is called once per frame
    void Update()
    {
        // The timer keeps counting below zero, so the quit check can measure the 20 s after the
        // credits start.
        creditsTimer -= Time.deltaTime;

        if (!hasFadeOutGraphicsOnce && creditsTimer < 0)
        {
            // The flag makes the credit fade start only once, though the timer stays negative on
            // every later frame.
            hasFadeOutGraphicsOnce = true;
            Credits.instance.FadeInCreditsBackground();
            StartCoroutine(DelayFadeInCreditsText(4.0f));
            
        }

        if (creditsTimer + 20 < 0)
        {
           Application.Quit();
        }
    }
}
