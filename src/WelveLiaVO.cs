/*
 * Empty abstract base; only subclasses such as ChatVO can be instantiated.
 */
using UnityEngine;

public abstract class WelveLiaVO
{
    protected WelveLiaVO()
    {
    }
}
