/// <summary>
/// Kinds of GUI element GUIUtilities can draw.
/// </summary>
public enum GUIElementType
{
	LABEL
}
