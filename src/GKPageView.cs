/*
 * Holds one page's fixed id and content object, plus a title that can be changed.
 */
using UnityEngine;

public class GKPageView
{
    public readonly string id;
    public string title;
    public readonly GameObject content;

    public GKPageView (string id, string title, GameObject content)
    {
        this.id = id;
        this.title = title;
        this.content = content;
    }
}
