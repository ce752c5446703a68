/// <summary>
/// Storage box tab to open on: All is the materials tab.
/// </summary>
public enum MaterialTypeConstants
{
	All = 1,
}
