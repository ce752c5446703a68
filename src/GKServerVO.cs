/*
 * Empty abstract base; the protected constructor allows only subclasses to be created.
 */
using UnityEngine;

public abstract class GKServerVO
{
    protected GKServerVO()
    {
    }
}
