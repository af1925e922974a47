/// <summary>
/// How a TriggerBox fires: when clicked, or when the player walks into it.
/// </summary>
public enum AREA_TRIGGER_TYPE
{
	CLICK,
	ENTER
}
