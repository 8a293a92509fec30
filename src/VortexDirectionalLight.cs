/*
 * A directional light that sways without end between y rotations of 100 and 50 degrees once
 * Start100to50Sway is called.
 */
using UnityEngine;

public class VortexDirectionalLight : MonoBehaviour
{
    public static VortexDirectionalLight instance = null;
    // Use this for initialization
    void Awake ()
    {
        // Set in Awake so that EyeVortexController can reach this light when the eye tunnel
        // starts.
        instance = this;
    }
	
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void Start100to50Sway()
    {
        transform.localRotation = Quaternion.identity;
        SwayLeft();
    }

    void SwayLeft()
    {
        // Each 0.337 s tween names the other method as its oncomplete, so the two call each other
        // by string and the method names must stay as they are.
        iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0, 100, 0), "islocal", true, "easetype", iTween.EaseType.easeInSine, "time", 0.337f, "oncomplete", "SwayRight"));
    }

    void SwayRight()
    {
        iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0, 50, 0), "islocal", true, "easetype", iTween.EaseType.easeInSine, "time", 0.337f, "oncomplete", "SwayLeft"));
    }
}
