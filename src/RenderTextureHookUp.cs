using UnityEngine;



public class RenderTextureHookUp : MonoBehaviour
{
	public Camera cameraWithRenderTexture;
		void Awake()
		{

		}
	
	// Use this for initialization
	void Start () 
	{
		// Renderer.materials hands back this renderer's own material instances, so setting the
		// texture here touches only this object.
		foreach (Material m in gameObject.GetComponent<Renderer>().materials)
		{
			if (m.name == "FlowerInBook (Instance)")
			{
				m.SetTexture("_MainTex", cameraWithRenderTexture.targetTexture);
				Debug.Log ("yes");
			}
			else {
				Debug.Log (m.name);
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
