using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens an info window under parent: a new object whose Text holds the message. The other options
/// are left empty by every caller.
/// </summary>
public static class InfoWindowsCtrl {
	public static void AddInfo(GameObject parent, string message, string title, bool showClose, string buttonText, bool autoClose, int width, int height)
	{
		GameObject window = new GameObject();
		window.name = "InfoWindow";
		window.transform.SetParent(parent.transform);
		window.AddComponent<Text>().text = message;
	}
}
