/*
 * Resource research content using ResearchView under its own content id and mediator.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;


[ContentID("researchresview_content")]
[SELSAVIO.MVC.Register(typeof(ResearchResViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class ResearchResView : ResearchView
{

}
