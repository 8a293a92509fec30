using UnityEngine;

public class CitySun : MonoBehaviour 
{

	SpriteRenderer spriteRenderer;

	Color originalColor;
	Color targetColor;

	public static CitySun instance = null;
	float fadeInTimer = 0;
	float fadeInDuration = 1.337f;

	bool fadeInSun = false;

	void Awake () 
	{
		instance = this;
		spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		// Keeps the sprite's RGB but starts fully transparent; target is the same colour at alpha
		// 1.
		originalColor = spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0);
		targetColor = originalColor;
		targetColor.a = 1.0f;
	}

	void Start () 
	{
	}

	/// <summary>
	/// Restarts the fade from the current colour, but Update applies it only once StartFadeIn has
	/// run.
	/// </summary>
	public void SetTargetColor(Color c, float duration)
	{
		originalColor = spriteRenderer.color;
		targetColor = c;
		fadeInDuration = duration;
		fadeInTimer = 0;
	}

	public void PlayParticleSystem(){
		gameObject.GetComponentInChildren<ParticleSystem>().Play();
	}

	public void StartFadeIn(float duration){
		fadeInSun = true;
		fadeInDuration = duration;

		//needed because city sun was moved inside a ship- so moving it messed up
		//sun after its done, so lets keep it neutral instead.
		transform.parent = transform.root;

		//the sun was too close in edison cut for some users!
		Camera.main.farClipPlane = Camera.main.farClipPlane * 2;
	}	

	void Update () 
	{
		if(fadeInSun){
			fadeInTimer += Time.deltaTime;
			// Color.Lerp clamps, so pct above 1 holds the target; a zero duration gives infinity
			// and also holds it.
			float pct = fadeInTimer/fadeInDuration;
			spriteRenderer.color = Color.Lerp(originalColor,targetColor,pct);
		}
	}
}
