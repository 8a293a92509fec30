/*
 * Flashes a red overlay across a scene change. It fades the quad from transparent to red over
 * 0.1337 s, loads "QetaBalls", then fades red back to transparent over 0.5 s and destroys itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class QetaBallIntroBlast : MonoBehaviour
{
    Material redQuadMat;

    private Color originalColor = Color.black;
    private Color targetColor = Color.red;

    private float timer;
    private float duration = 0.1337f;
    private bool hasLoadedLevel;
 
    void Awake()
    {
        // The object must survive the scene load that it triggers, or the second fade would never
        // run.
        DontDestroyOnLoad(gameObject);
        redQuadMat = gameObject.GetComponentInChildren<Renderer>().material;
        redQuadMat = Instantiate(redQuadMat);
        originalColor = redQuadMat.color;
        originalColor.a = 0.0f;
        redQuadMat.color = originalColor;
        // The copy is assigned back so that the renderer draws the material that Update changes.
        gameObject.GetComponentInChildren<Renderer>().material = redQuadMat;
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        float t = timer / duration;
        // Color.Lerp clamps t, so a frame that overshoots the duration still shows exactly the
        // target color.
        redQuadMat.color = Color.Lerp(originalColor, targetColor, t);

        if (timer > duration)
        {
            if (!hasLoadedLevel)
            {
                SceneManager.LoadScene("QetaBalls");
                // The second phase starts from opaque red and ends at red with zero alpha.
                originalColor = targetColor;
                targetColor.a = 0.0f;
                hasLoadedLevel = true;
                duration = 0.5f;
                timer = 0.0f;
            }
            else
            {
                Destroy(gameObject);

            }
        }
    }
}
