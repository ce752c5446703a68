/*
 * A MonoBehaviour whose Start and Update both do nothing.
 */
using UnityEngine;

public class ReplyMessage : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
