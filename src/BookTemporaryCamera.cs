using UnityEngine;
using UnityEngine.PostProcessing;

public class BookTemporaryCamera : MonoBehaviour
{
    public static BookTemporaryCamera instance = null;
    public PostProcessingProfile instantiatedProfile;
    private BloomModel.Settings bModel;
    private float currentThreshold = 1.337f;
    private float originalThreshold = 1.337f;

    private void Awake()
    {
        instance = this;
        // Works on a copy of the profile, so bloom changes never alter the shared profile asset.
        instantiatedProfile = Instantiate(this.gameObject.GetComponent<PostProcessingBehaviour>().profile) as PostProcessingProfile;
        this.gameObject.GetComponent<PostProcessingBehaviour>().profile = instantiatedProfile;

        // Settings is copied by value, so every change must be assigned back to bloom.settings.
        bModel = instantiatedProfile.bloom.settings;
        // Despite its name, originalThreshold holds the starting bloom intensity.
        originalThreshold = bModel.bloom.intensity;
        instantiatedProfile.bloom.settings = bModel;

        currentThreshold = originalThreshold;
    }

    void Start()
    {

    }

    public void SetBloomIntensity(float intensity)
    {
        currentThreshold = intensity;
        bModel.bloom.intensity = currentThreshold;
        instantiatedProfile.bloom.settings = bModel;
    }

    void Update()
    {

    }
}
