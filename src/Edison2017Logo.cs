/*
 * Fades a sprite between transparent and opaque white. FadeIn and FadeOut set mutually exclusive
 * flags, and Update eases the color toward the chosen end each frame, fading in twice as fast as
 * out.
 */
using UnityEngine;

public class Edison2017Logo : MonoBehaviour 
{
	SpriteRenderer spriteRenderer;

	public static Edison2017Logo instance = null;
	bool fadeIn = false;
	bool fadeOut = false;
	void Awake () 
	{
		instance = this;
		spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		spriteRenderer.color = new Color(1,1,1,0);
	}

	void Start () 
	{
		
	}

	public void FadeIn(){
		fadeIn = true;
		fadeOut = false;
	}
	public void FadeOut(){
		fadeOut = true;
		fadeIn = false;
	}

	void Update () 
	{
		if (fadeIn) {
		spriteRenderer.color = Color.Lerp(spriteRenderer.color,Color.white,Time.smoothDeltaTime * 7);
			}
		if (fadeOut) {
		spriteRenderer.color = Color.Lerp(spriteRenderer.color,new Color(1,1,1,0),Time.smoothDeltaTime * 3.5f);
			}
	}
}
