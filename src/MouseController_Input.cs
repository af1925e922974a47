using System;
using UnityEngine;

public partial class MouseController
{
	/// <summary>
	/// Called by the GUIController while input is free. A click is a press and release of the
	/// left button that both happen here, so a press that began on the GUI does not count.
	/// </summary>
	void ProcessInput()
	{
		if (Input.GetMouseButtonDown(0)) {
			validMouseDown = true;
		} else if (Input.GetMouseButtonUp(0) && validMouseDown) {
			validMouseDown = false;
			// Unscaled game time, so clicks are timed the same on every run.
			DateTime now = new DateTime(TimeSpan.FromSeconds(Time.realtimeSinceStartup).Ticks + 1);
			bool doubleClick = lastClick.time != default(DateTime) && now - lastClick.time <= doubleClickSpeed;
			lastClick = new MouseClick(doubleClick, CameraController.main.ScreenPointToRay(Input.mousePosition), now);
			TriggerProcessClick();
		} else if (!Input.GetMouseButton(0)) {
			validMouseDown = false;
		}
	}
}
