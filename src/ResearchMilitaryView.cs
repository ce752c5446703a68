/*
 * Military research content using ResearchView behaviour under its own content id and mediator.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;


[ContentID("researchmilitaryview_content")]
[SELSAVIO.MVC.Register(typeof(ResearchMilitaryViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class ResearchMilitaryView : ResearchView
{

}
