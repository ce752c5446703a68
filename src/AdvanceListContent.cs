using UnityEngine;

/// <summary>
/// Marks the content node of an AdvanceList; the list's rows are its children.
/// </summary>
public class AdvanceListContent : MonoBehaviour
{
}
