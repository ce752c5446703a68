/*
 * List row for a transport message. It shows the summary as the title and the formatted transport
 * time, and it hides the coordinate link. The resources go to ResourceReport's transport overload,
 * which uses the green theme.
 */
using System;
using UnityEngine;
using WelveLia;
using SELSAVIO.I18N;

public class TransportListItem : ViewListItem
{
    public static string TypeName = "TransportListItem";

    public UILabel lblTitle;
    public UILabel lblTime;
    public LinkButton linkCoord;
    public ResourceReport resource;

    public override string Type
    {
        get { return TypeName; }
    }

    public void Awake()
    {

    }

    public void SetData(TransportContent transportContent)
    {
        lblTitle.text = transportContent.summary;
        linkCoord.gameObject.SetActive(false);
        lblTime.text = transportContent.formatTransportTime();
        resource.SetData(transportContent);
    }
}
