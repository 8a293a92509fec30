using UnityEngine;

/// <summary>
/// Singleton. The eye at the end of the vortex: it eases to its size, pulses on the beats, turns to
/// the front, fires its lasers and spins, and follows the triangle rings up.
/// </summary>
public class VortexEye : MonoBehaviour
{
	public static VortexEye instance = null;

	float optimalScale;
	float pulseAmount;
	float pulseTime = 1f;
	float pulseTimer = 1f;
	bool spin;
	float spinSpeed = 90f;

	void Awake()
	{
		instance = this;
		optimalScale = transform.localScale.x;
	}

	/// <summary>
	/// Called each frame; the size eases toward the target by a share of the frame time.
	/// </summary>
	public void ScaleToOptimalScale(float scale)
	{
		optimalScale = Mathf.Lerp(optimalScale, scale, Time.smoothDeltaTime);
	}

	/// <summary>
	/// The size swells by amount and falls back within time seconds.
	/// </summary>
	public void PulsateUp(float amount, float time)
	{
		pulseAmount = amount;
		pulseTime = time;
		pulseTimer = 0f;
	}

	public void SwayEyeFront()
	{
		iTween.RotateTo(gameObject, iTween.Hash("rotation", Vector3.zero, "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "time", 1.0f));
	}

	/// <summary>
	/// Plays every particle system under the eye; from then on it spins about its own z axis.
	/// </summary>
	public void ActivateLazorsAndSpin()
	{
		foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>())
		{
			p.Play();
		}
		spin = true;
	}

	/// <summary>
	/// Called each frame; eases toward the middle of the triangle rings, which sit 0.3 up.
	/// </summary>
	public void GoToMiddleOfTriangle()
	{
		transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(0, 0.3f, transform.localPosition.z), Time.smoothDeltaTime);
	}

	void Update()
	{
		pulseTimer += Time.deltaTime;
		float pulse = pulseTimer < pulseTime ? pulseAmount * Mathf.Sin(pulseTimer / pulseTime * Mathf.PI) : 0f;
		float s = optimalScale + pulse;
		transform.localScale = new Vector3(s, s, s);

		if (spin)
		{
			transform.Rotate(0, 0, Time.smoothDeltaTime * spinSpeed);
		}
	}
}
