// Stand-in for the CC_Wiggle image effect of an outside colour-effects asset: a plain behaviour that
// holds the values the scripts drive; nothing is rendered here.
using UnityEngine;

public class CC_Wiggle : MonoBehaviour
{
	public float speed = 1f;
	public float scale = 1f;
}
