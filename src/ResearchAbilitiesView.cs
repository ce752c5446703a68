/*
 * A ResearchView subclass registered under its content id, with ResearchAbilitiesViewMediator
 * attached as its mediator.
 */
using SELSAVIO.MVC;
[ContentID("researchabilitiesview_content")]
[RegisterAttribute(typeof(ResearchAbilitiesViewMediator))]
[UnityEngine.RequireComponent(typeof(__RegisterMediator))]
public class ResearchAbilitiesView : ResearchView
{
    public ResearchAbilitiesView()
    {

    }
}
