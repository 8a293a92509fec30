/*
 * Runs the book's opening sequence. The first collision plays dust, shakes the camera, stops the
 * book's physics, centres it and flips its pages ever faster. After 5 seconds it also plays a
 * child particle system and fades the table to black. A separate coroutine started in Start puts
 * textures and a render-texture view on the page materials. The static instance lets the camera
 * controller destroy the whole hierarchy at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BookOfDoom : MonoBehaviour
{
    public static BookOfDoom instance = null;

    public Camera cameraWithRenderTexture;
    public Texture2D[] pages;

    MegaBookBuilder book;
    bool hasStartedBook = false;
    
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        book = this.gameObject.GetComponentInChildren<MegaBookBuilder>();
        StartCoroutine(HookUpRenderTextureOnPages());
    }

    IEnumerator HookUpRenderTextureOnPages ()
    {   
        yield return new WaitForSeconds(1f);

        int pageCount = 0;
        // r.materials returns per-renderer copies, whose names carry the (Instance) suffix these
        // checks match. Front and back faces share one counter, so pages are filled in the order
        // found until the array runs out.
        Renderer[] renderers = this.gameObject.GetComponentsInChildren<Renderer>();
        foreach(Renderer r in renderers)
        {
            foreach(Material m in r.materials)
            {
                if(m.name == "FlowerInBook (Instance)")
                {
                    m.mainTexture = cameraWithRenderTexture.targetTexture;
                }
                else if(m.name == "FlowerInBook2 (Instance)")
                {
                    m.mainTexture = cameraWithRenderTexture.targetTexture;
                }
                else if(m.name == "Book Front (Instance)")
                {
                    if(pageCount < pages.Length)
                    {
                        m.mainTexture = pages[pageCount];
                        pageCount++;
                    }
                }
                else if (m.name == "Book Back (Instance)" && pageCount < pages.Length)
                {
                    m.mainTexture = pages[pageCount];
                    pageCount++;
                }
            }
        }
    }

    IEnumerator StartBook(float secondsBeforeStart)
    {
        BookCameraController.instance.ShakeCamera();
        yield return new WaitForSeconds(secondsBeforeStart);

        // Removing the Rigidbody keeps physics from moving the book during the tween. Destroy
        // takes effect at the end of the frame, so the next wait lets it finish before CenterBook
        // runs.
        Destroy(this.gameObject.GetComponent<Rigidbody>());

        yield return new WaitForEndOfFrame();

        CenterBook();

        book.NextPage();

        yield return new WaitForSeconds(2f);

        BookCameraController.instance.CenterOverBook();

        // Twenty flips with shrinking gaps: 3×1 + 4×0.7 + 3×0.5 + 10×0.25 = 9.8 seconds.
        for (int i = 0; i < 20; i++)
        {
            book.NextPage();
            if(i < 3)
            {
                yield return new WaitForSeconds(1f);
            }
            else if(i < 7)
            {
                yield return new WaitForSeconds(0.7f);
            }
            else if(i < 10)
            {
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                yield return new WaitForSeconds(0.25f);
            }
        }
    }

    void CenterBook()
    {
        iTween.MoveTo(this.gameObject, iTween.Hash("position", Vector3.zero, "easetype", iTween.EaseType.linear, "time", 1));
    }

    void Update()
    {
        
    }

    void OnCollisionEnter(Collision col)
    {
        // The flag lets only the first collision start the sequence; later contacts do nothing.
        if (!hasStartedBook)
        {
            BookDustParticles.instance.PlayParticleSystem();
            StartCoroutine(StartBook(1f));
            hasStartedBook = true;
            StartCoroutine(StartLazerParticleSystem(5f));
            StartCoroutine(FadeAwayTable(5f));
        }
    }

    IEnumerator StartLazerParticleSystem(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        this.gameObject.GetComponentInChildren<ParticleSystem>().Play();
    }

    IEnumerator FadeAwayTable(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        // Needs a sibling named BlackTable under this object's parent.
        GameObject gObj = this.transform.parent.Find("BlackTable").gameObject;

        // The colour tween then works on a material assigned to this renderer alone.
        Material m = Instantiate<Material>(gObj.GetComponent<Renderer>().material);
        gObj.GetComponent<Renderer>().material = m;

        iTween.ColorTo(gObj, iTween.Hash("color", Color.black,"easetype", iTween.EaseType.linear, "time", 5f));
    }

    public void DestroyAllBookStuff()
    {
        Destroy(this.transform.root.gameObject);
    }
}
