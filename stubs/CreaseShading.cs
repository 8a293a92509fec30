// Stand-in for the Standard Assets image effect CreaseShading (outside code): a plain behaviour that
// holds the value the scripts drive; nothing is rendered here.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class CreaseShading : MonoBehaviour
	{
		public float softness = 1f;
	}
}
