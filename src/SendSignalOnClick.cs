using UnityEngine;

/// <summary>
/// Sends a global signal when the object is clicked.
/// </summary>
public class SendSignalOnClick : MonoBehaviour
{
	public string signal = "";

	void OnMouseDown()
	{
		GameController.get.SendSignal(signal);
	}
}
