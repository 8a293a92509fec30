/*
 * Stores a signed strength for one ball: radius squared, negated when negativeBall is set.
 */
using UnityEngine;

public class MetaBall : MonoBehaviour
{
    [HideInInspector]
    public float factor;
    public float radius;
    public bool negativeBall = false;
    
    public virtual void Start()
    {
        // Radius 2 gives 4, or -4 for a negative ball. Subclasses overriding Start must call this
        // to set factor.
        factor = (negativeBall ? -1 : 1) * radius * radius;
    }
}
