/// <summary>
/// How a TriggerBox fires: when clicked.
/// </summary>
public enum AREA_TRIGGER_TYPE
{
	CLICK
}
