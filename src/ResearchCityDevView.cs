/*
 * A ResearchView subclass registered under its content id, with ResearchCityDevViewMediator
 * attached as its mediator.
 */
using SELSAVIO.MVC;
[ContentID("researchcitydevview_content")]
[RegisterAttribute(typeof(ResearchCityDevViewMediator))]
[UnityEngine.RequireComponent(typeof(__RegisterMediator))]
public class ResearchCityDevView : ResearchView
{
    public ResearchCityDevView()
    {

    }
}
