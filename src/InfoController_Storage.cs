/// <summary>
/// Declares an empty class with no members.
/// </summary>
public class InfoController_Storage
{
}
