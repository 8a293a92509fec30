/*
 * Animates a loading bar in timed stages and then loads the "Book" scene. Awake fixes the full
 * width at 484, empties the bar and picks a random first wait. Update then steps through the
 * stages. Each stage eases the bar's width from where it stopped toward a larger fraction of the
 * full width, over a random duration. Once the last stage's time is up, the scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Loader : MonoBehaviour
{

	public RectTransform loadingbar;
	private Vector2 originalScale;
	private Vector2 startScale;
	private float timer = 0.0f;
	private float duration = 1.7f;
	private int stage = 0;
	private float targetScaleX = 2.0f;
	/// <summary>
	/// This stays false through stage 0, so the bar remains empty during the first random wait.
	/// </summary>
	private bool hasStarted;

	// Use this for initialization
	void Awake ()
	{
		originalScale = loadingbar.sizeDelta;
		originalScale.x = 484;
		targetScaleX = originalScale.x * 0.2337f;
		loadingbar.sizeDelta = new Vector2(0, loadingbar.sizeDelta.y);
		startScale = loadingbar.sizeDelta;
		duration = Random.Range(1.3f, 1.737f);
	}

	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{
		timer += Time.deltaTime;

		float f = timer / duration;
        if (hasStarted)
        {
		    // f is clamped by Lerp; in stage 1 the width eases from 0 toward 484 * 0.2337, about
		    // 113 px.
		    loadingbar.sizeDelta = Vector2.Lerp(startScale, new Vector2(targetScaleX, originalScale.y), f);
        }

		// The stage test runs after the Lerp, so each stage ends exactly on its target width.
		if (timer > duration)
		{
			if (stage == 0)
			{
				duration = Random.Range(1.3f, 2.4337f);
				timer = 0.0f;
                hasStarted = true;
				stage += 1;
			}
			else if (stage == 1)
			{
				timer = 0.0f;
				duration = Random.Range(0.01337f, 0.1337f);
				// Each later stage starts from the width reached, so the bar never jumps backward.
				startScale = loadingbar.sizeDelta;
				targetScaleX = originalScale.x * 0.5387f;
				stage += 1;
			}
			else if (stage == 2)
			{
				timer = 0f;
				duration = Random.Range(0.1337f, 1.337f);
				startScale = loadingbar.sizeDelta;
				targetScaleX = originalScale.x * 0.6387f;
				stage += 1;
			}
			else if (stage == 3)
			{
				timer = 0f;
				duration = Random.Range(1.6f, 2.337f);
				startScale = loadingbar.sizeDelta;
				targetScaleX = originalScale.x * 0.7387f;
				stage += 1;
			}
			else if (stage == 4)
			{
				timer = 0f;
				duration = Random.Range(0.9f, 1.337f);
				startScale = loadingbar.sizeDelta;
				targetScaleX = originalScale.x * 0.8387f;
				stage += 1;
			}
			else if (stage == 5)
			{
				timer = 0f;
				duration = Random.Range(0.01f, 0.1337f);
				startScale = loadingbar.sizeDelta;
				targetScaleX = originalScale.x * 1.0f;
				stage += 1;
			}
			else
			{
				// This runs on every frame after the last stage's duration has elapsed.
				SceneManager.LoadScene("Book");
			}
		}
	}
}
