/*
 * Fades in the credits UI on request. Awake collects all child Images and Texts and publishes the
 * component through the static instance. After FadeInCreditsBackground, the images ease toward
 * black each frame; after FadeInTexts, the texts ease toward white seven times faster.
 */
using UnityEngine;
using UnityEngine.UI;

public class Credits : MonoBehaviour {
    public static Credits instance = null;
    private Text[] allTexts;
    private Image[] allImage;
    private bool fadeInImages = false;
    private bool fadeInTexts = false;


    void Awake()
    {
        instance = this;
        allTexts = gameObject.GetComponentsInChildren<Text>();
        allImage = gameObject.GetComponentsInChildren<Image>();
    }
    void Start()
    {
    }
    public void FadeInCreditsBackground()
    {
        fadeInImages = true;
    }
    public void FadeInTexts()
    {
        fadeInTexts = true;
    }
    void Update()
    {
        if(fadeInImages)
        {
            foreach (Image image in allImage)
            {
                // Lerping from the current colour by frame time closes a share of the remaining
                // gap each frame, rather than finishing at a fixed time.
                image.color = Color.Lerp(image.color, Color.black, Time.smoothDeltaTime);
            }
        }
        if (fadeInTexts)
        {
            foreach (Text text in allTexts)
            {
                text.color = Color.Lerp(text.color, Color.white, Time.smoothDeltaTime * 7);
            }
        }
    }


}
