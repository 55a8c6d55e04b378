/*
 * Attaches a camera name string to a scene object, with no behaviour.
 */
using UnityEngine;

public class CarCameraButton : MonoBehaviour {
	public string cameraName;
}
