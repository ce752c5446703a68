using UnityEngine;

/// <summary>
/// GKViewVO 是专职用于View数据表现的VO
/// </summary>
public abstract class GKViewVO {
    /// <summary>
    /// Protected constructor so only subclasses can be made.
    /// </summary>
    protected GKViewVO ()
    {
    }
}
