/*
 * Keeps the message detail templates shown under this object. Add parents, resets, activates and
 * records each one, and ClearContent destroys every recorded template.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageContent : MonoBehaviour
{
    private List<BaseMessageContentTemplate> templates = new List<BaseMessageContentTemplate>();

    public BaseMessageContentTemplate Add(BaseMessageContentTemplate template)
    {
        template.transform.parent = transform;
        template.gameObject.transform.Reset();
        template.gameObject.SetActive(true);
        templates.Add(template);
        return template;
    }

    public void ClearContent()
    {
        foreach(BaseMessageContentTemplate l in templates)
        {
            Destroy(l.gameObject);
        }
        // Emptying the list after destroying keeps a later ClearContent from touching objects that
        // were already destroyed.
        templates.Clear();
    }
}
