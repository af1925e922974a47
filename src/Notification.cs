using UnityEngine;

/// <summary>
/// A message window with a row of answer buttons; a button closes it and calls its callback.
/// </summary>
public class Notification : GUIWindow
{
	/// <summary>
	/// An answer button.
	/// </summary>
	public class Option
	{
		public string text;
		public CallBack callBack;

		public Option(string text, CallBack callBack)
		{
			this.text = text;
			this.callBack = callBack;
		}
	}

	public static Option OKButton(string text, CallBack callBack)
	{
		return new Option(text, callBack);
	}

	public string text;
	public Option[] options;

	public Notification(string text, string title, Option[] options) : base(title)
	{
		this.text = text;
		this.options = options;
	}

	protected override void DrawContents()
	{
		GUILayout.Label(text);
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		foreach (Option option in options) {
			if (GUIUtilities.Button(option.text)) {
				Close();
				if (option.callBack != null) {
					option.callBack();
				}
			}
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}
}
