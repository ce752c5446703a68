/// <summary>
/// The player's configuration data (named by ITranslator's alias only).
/// </summary>
public class PlayerConfigData
{
}
