/*
 * Declares inspector fields that pair a reference atlas and font with SD and HD names, plus two
 * path prefixes; Awake has an empty body.
 */
using UnityEngine;

public class ResolutionSwitchController : MonoBehaviour
{
    public const string SD_PATH = "SD/Atlas@1x/";
    public const string HD_PATH = "HD/Atlas/";

    public UIAtlas ReferenceAtlas;
    public string SDAtlasName;
    public string HDAtlasName;
	
    public UIFont ReferenceFont;
    public string SDFontName;
    public string HDFontName;
 
    public bool disableInEditor = true;
	
    private UIAtlas ReplacementAtlas;
    private UIFont ReplacementFont;

    void Awake()
    {
    }
}
