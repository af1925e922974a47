// Stand-in for the Unity engine: the GUI event seen inside OnGUI.
namespace UnityEngine
{
	/// <summary>Kinds of GUI events.</summary>
	public enum EventType
	{
MouseDown = 0, KeyDown = 4, ScrollWheel = 6, Repaint = 7, Used = 12
	}

	/// <summary>The event being processed by the current OnGUI pass.</summary>
	public class Event
	{
		/// <summary>The current event; non-null inside OnGUI.</summary>
		public static Event current { get; set; }

		public EventType type;
		public KeyCode keyCode;
		/// <summary>Wheel movement of a ScrollWheel event.</summary>
		public Vector2 delta;

		/// <summary>Marks the event as handled: later controls see EventType.Used.</summary>
		public void Use() { type = EventType.Used; }
	}
}
