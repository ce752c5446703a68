/// <summary>
/// An empty class that declares no members and has no behavior.
/// </summary>
public class RequireConstants
{
}
