/*
 * Moves a camera rig through the book sequence. On request it punches the rig's position, tweens
 * it over the book and then down into it. It then sets the vortex threshold, cross-fades cameras
 * and loads the Vortex scene. Awake sorts the child cameras and finds the crease effect, which
 * Update pulses every frame. Other scripts reach it through the static instance, which is set in
 * Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

public class BookCameraController : MonoBehaviour
{
    public static BookCameraController instance = null;

    Vector3 originalPosition;
    Vector3 centerOverBook = new Vector3(45, 0, 0);
    public Camera bookRoomCamera = null;
    public Camera bookCamera = null;

    CreaseShading creaseShading;
    float creaseMax = 11f;
    float creaseMin = 1f;
    float creaseTimer = 0f;
    float creaseDuration = 1f;
    bool creaseDir = false;

    void Awake()
    {
        instance = this;
        originalPosition = this.transform.position;

        // The search includes this object. A camera whose name contains BookRoomCamera is kept
        // apart, and every other camera overwrites bookCamera, so the last one found wins.
        Camera[] cams = this.gameObject.GetComponentsInChildren<Camera>();
        foreach (Camera c in cams)
        {
            if (c.name.Contains("BookRoomCamera"))
            {
                bookRoomCamera = c;
            }
            else
            {
                bookCamera = c;
            }
        }

        creaseShading = this.gameObject.GetComponentInChildren<CreaseShading>();
    }

    void Start()
    {

    }

    public void ShakeCamera()
    {
        iTween.PunchPosition(this.gameObject, iTween.Hash("y", 0.15337f, "time", 1));
    }

    private void ShakeCompleted()
    {
        iTween.MoveTo(this.gameObject, iTween.Hash("position", originalPosition, "easetype", iTween.EaseType.punch, "time", 0.15f, "oncomplete", "ShakeCamera"));
    }

    public void CenterOverBook()
    {
        iTween.RotateTo(this.gameObject, iTween.Hash("rotation", new Vector3(45, 0, 0), "easetype", iTween.EaseType.easeInSine, "time", 12f));
        // Runs alongside the 12-second rotation. When the move ends, iTween calls FocusInToTheBook
        // by its name string on this object.
        iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(0, 0, 0.12f), "easetype", iTween.EaseType.easeInSine, "time", 12f, "oncomplete", "FocusInToTheBook"));
    }

    private void FocusInToTheBook()
    {
        iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(0, -1.26f, 0.12f), "easetype", iTween.EaseType.easeInSine, "time", 6f));
        StartCoroutine(StartVortex());
    }

    IEnumerator StartVortex()
    {
        // The two waits give 4 seconds of the 6-second descent before the vortex threshold is set
        // to zero.
        yield return new WaitForSeconds(2f);
        yield return new WaitForSeconds(2f);
        VortexController.instance.targetThreshold = 0f;
        yield return new WaitForSeconds(1f);
        Destroy(bookCamera.GetComponent<CreaseShading>());
        Destroy(bookCamera);

        CameraCrossFade.instance.FadeToCamera2();
        // Waits one second less than the fade time, so the scene load starts before the cross-fade
        // ends.
        yield return new WaitForSeconds(CameraCrossFade.instance.fadeTime - 1f);

        SceneManager.LoadScene("Vortex");
        VortexController.instance.StartVortex();
        BookOfDoom.instance.DestroyAllBookStuff();
    }

    void Update()
    {
        // Softness ping-pongs between 1 and 11, one second each way. For example, with the timer
        // at 0.5 and rising, Lerp(1, 11, 0.5) gives 6. A timer just past the duration makes a
        // exceed 1, which Lerp clamps.
        float a = creaseTimer / creaseDuration;

        if(creaseDir)
        {
            creaseShading.softness = (int)Mathf.Lerp(creaseMax, creaseMin, a);
        }
        else
        {
            creaseShading.softness = (int)Mathf.Lerp(creaseMin, creaseMax, a);
        }

        if(creaseTimer > creaseDuration)
        {
            creaseDir = !creaseDir;
            creaseTimer = 0f;
        }

        creaseTimer += Time.deltaTime;
    }
}
