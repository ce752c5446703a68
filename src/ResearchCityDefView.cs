/*
 * A ResearchView subclass registered under its content id, with ResearchCityDefViewMediator
 * attached as its mediator.
 */
using SELSAVIO.MVC;
[ContentID("researchcitydefview_content")]
[RegisterAttribute(typeof(ResearchCityDefViewMediator))]
[UnityEngine.RequireComponent(typeof(__RegisterMediator))]
public class ResearchCityDefView : ResearchView
{
    public ResearchCityDefView()
    {

    }
}
