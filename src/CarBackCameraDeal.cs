using UnityEngine;

/// <summary>
/// Caches the SmoothFollow on the same object in Start; useAngel is not read here.
/// </summary>
public class CarBackCameraDeal : MonoBehaviour {
	public bool useAngel = false;
	SmoothFollow followcamera;

	// Use this for initialization
	void Start () {
		followcamera = GetComponent<SmoothFollow>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
