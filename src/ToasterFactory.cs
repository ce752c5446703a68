/*
 * Creates toasts under this object by cloning the View template at the template's local position.
 * Create destroys every toast still queued first, so each new toast replaces earlier ones.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ToasterFactory : MonoBehaviour
{
    public ToasterView View;

    private Queue<ToasterView> running = new Queue<ToasterView>();

    private ToasterView Create()
    {
        // Views that have already destroyed themselves are still dequeued; their Delete does
        // nothing.
        while (Convert.ToBoolean(running.Count))
        {
            running.Dequeue().Delete();
        }

        ToasterView view = Instantiate(View) as ToasterView;

        view.transform.parent = transform;
        view.transform.localScale = Vector3.one;
        view.transform.localPosition = View.gameObject.transform.localPosition;
        running.Enqueue(view);
        return view;
    }

    private void Delete()
    {

    }

    public void Add(string msg, string icon)
    {
        Create().Show(msg, icon);
    }
}
