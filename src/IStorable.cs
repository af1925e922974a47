using System.Collections;

/// <summary>
/// An object that Storage can save and load as a table of typed values.
/// </summary>
public interface IStorable
{
	/// <summary>
	/// File name under Storage.directory.
	/// </summary>
	string storageID { get; }

	/// <summary>
	/// The values to save; setting it restores them from a loaded table.
	/// </summary>
	Hashtable storageData { get; set; }

	/// <summary>
	/// Resets the object and gives the table to load when nothing was saved (empty: nothing to set).
	/// </summary>
	Hashtable storageDataDefaults { get; }
}
