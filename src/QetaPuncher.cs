/*
 * Gives this object a 0.15337-unit punch along z once per second, for as long as it lives.
 */
using System.Collections;
using UnityEngine;

public class QetaPuncher : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(Puncher(1.0f));
    }

    private IEnumerator Puncher(float seconds)
    {
        iTween.PunchPosition(gameObject, iTween.Hash("z", 0.15337f, "time", 0.3f));
        yield return new WaitForSeconds(seconds);
        // Each run starts the next one after its wait, so the punches repeat without end.
        StartCoroutine(Puncher(seconds));
    }

    void Update()
    {
        
    }
}
