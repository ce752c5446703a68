
/// <summary>
/// A WelveLiaVO row carrying an ID and its filter text.
/// </summary>
public class WordFilterGDS : WelveLiaVO
{
    public int ID;
    public string STR_CONTENT;
}
