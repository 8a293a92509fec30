/*
 * Gives other scripts a global handle to this object's particle system so they can start the dust
 * effect.
 */
using UnityEngine;

public class BookDustParticles : MonoBehaviour
{
    public static BookDustParticles instance = null;

    ParticleSystem _particleSystem;

    void Awake()
    {
        instance = this;
        _particleSystem = this.gameObject.GetComponent<ParticleSystem>();
    }

    public void PlayParticleSystem ()
    {
        _particleSystem.Play();
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
