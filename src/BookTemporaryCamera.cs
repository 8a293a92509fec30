/*
 * Gives this camera its own copy of the post-processing profile, so SetBloomIntensity can change
 * bloom at run time without altering the shared profile asset.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class BookTemporaryCamera : MonoBehaviour
{
    public static BookTemporaryCamera instance = null;
    public PostProcessingProfile instantiatedProfile;
    private BloomModel.Settings bModel;
    private float currentIntensity = 1.337f;
    private float originalIntensity = 1.337f;

    private void Awake()
    {
        instance = this;
        instantiatedProfile = Instantiate(this.gameObject.GetComponent<PostProcessingBehaviour>().profile);
        this.gameObject.GetComponent<PostProcessingBehaviour>().profile = instantiatedProfile;

        bModel = instantiatedProfile.bloom.settings;
        originalIntensity = bModel.bloom.intensity;
        instantiatedProfile.bloom.settings = bModel;

        currentIntensity = originalIntensity;
    }

    void Start()
    {

    }

    public void SetBloomIntensity(float intensity)
    {
        currentIntensity = intensity;
        // The settings copy cached in Awake is changed and assigned back. Any other bloom setting
        // changed on the profile since Awake is overwritten by the cached values.
        bModel.bloom.intensity = currentIntensity;
        instantiatedProfile.bloom.settings = bModel;
    }

    void Update()
    {

    }
}
