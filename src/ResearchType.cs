/// <summary>
/// Research categories, the numbers ResearchProxy.getResearchType gives.
/// </summary>
public enum ResearchType
{
	EDUCATION = ResearchProxy.RESEARCHTYPE_RESOURCE,
	MILITARY = ResearchProxy.RESEARCHTYPE_MILITARY,
	CONSTRUCTION = ResearchProxy.RESEARCHTYPE_CITYDEV,
	ABILITY = ResearchProxy.RESEARCHTYPE_ABILITIES,
	FOG = ResearchProxy.RESEARCHTYPE_FOG,
}
