// Stand-in for the Unity engine: TextAsset, a text file loaded by Resources.
namespace UnityEngine
{
	/// <summary>Text loaded from a resource file.</summary>
	public class TextAsset : Object
	{
		string content = "";

		internal TextAsset(string name, string text) { this.name = name; content = text; }

		public string text { get { return content; } }
		public override string ToString() { return content; }
	}
}
