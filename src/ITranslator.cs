/*
 * Contract for list items that can show a translation next to their source message, tracking
 * translation state and a height for each layout.
 */
using Config = PlayerConfigData;

#region Listview Interface
public interface ITranslator
{
    bool isShowTranslation {get; set;}
	bool isTranslating{get; set;}
    string translation_msg {get; set;}
    string source_msg {get;}
    bool hasTranslation { get; }
	
	float itemheight{get; set;}
	float itemtranslationheight{get; set;}
}
#endregion
