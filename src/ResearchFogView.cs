/*
 * A ResearchView subclass registered under its content id, with ResearchFogViewMediator as its
 * mediator.
 */
using SELSAVIO.MVC;
[ContentID("researchfogview_content")]
[RegisterAttribute(typeof(ResearchFogViewMediator))]
[UnityEngine.RequireComponent(typeof(__RegisterMediator))]
public class ResearchFogView : ResearchView
{
    public ResearchFogView()
    {

    }
}
