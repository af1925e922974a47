/// <summary>
/// The fighters; shares members and values with TemplateID.
/// </summary>
public enum GlatorianID
{
	Skrall = 0,
	Gresh = 1,
	Atakus = 2,
	Berix = 3,
	Metus = 4,
	Raanu = 5
}
