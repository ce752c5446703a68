using UnityEngine;

/// <summary>
/// A component with no behaviour.
/// </summary>
public class OK : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }
}
