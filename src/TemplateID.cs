/// <summary>
/// The character model an agent spawns; the fighters share members and values with GlatorianID.
/// </summary>
public enum TemplateID
{
	Skrall = 0,
	Gresh = 1,
	Atakus = 2,
	Berix = 3,
	Metus = 4,
	Raanu = 5,
	Tarduk = 6
}
