/*
 * Swings the light through a fixed series of X rotations and then removes itself. Start places a
 * new parent at the light's position, and Update rotates that parent from 0 to -15 degrees over
 * 1.337 s, to 90 over 5 s, to 65 over 2.337 s and back to 90 over 2.337 s.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class TriVortexLightning : MonoBehaviour
{
    float timer;

	GameObject rotationParent;

    float duration = 5.0f;

	int part = 0;

	float lastValue;
    float targetValue;

	float firstValue = -15.0f;
	float secondValue = 90;
	float thirdValue = 65;

    float fourthValue = 90;

	float firstTimer = 1.337f;
	float secondTimer = 5;
	float thirdTimer = 2.337f;
    float fourthTimer = 2.337f;
	// Use this for initialization
	void Start()
    {
		rotationParent = new GameObject ("rotationParent");
		rotationParent.transform.position = transform.position;
		rotationParent.transform.parent = transform.parent;
		// The light turns by way of this parent, so its own local rotation is left unchanged.
		transform.parent = rotationParent.transform;

		duration = firstTimer;
		targetValue = firstValue;
    }

    // Update is called once per frame
    void Update()
    {
        // Mathf.Lerp clamps t, so a frame where timer exceeds duration holds the segment's end
        // angle until the switch below.
        float t = timer / duration;

		rotationParent.transform.localRotation = Quaternion.Euler(Mathf.Lerp(lastValue, targetValue, t),0,0);

        if(duration < timer)
        {
			timer = 0;
			part++;
            if (part == 1)
            {
				lastValue = firstValue;
                targetValue = secondValue;
				duration = secondTimer;

            }
            else if (part == 2)
            {
				lastValue = secondValue;
				targetValue = thirdValue;
				duration = thirdTimer;
			}
			else if (part == 3)
			{
				lastValue = thirdValue;
				targetValue = fourthValue;
				duration = fourthTimer;
			}
			else
			{
				// Setting parent keeps the world transform, so the light keeps its final 90-degree
				// tilt after the helper is gone.
				transform.parent = rotationParent.transform.parent;
				Destroy (rotationParent);
				Destroy (this);

			}
        }

        timer += Time.deltaTime;
    }
}
