/*
 * Serializable holder for one map vector plus arrays of rotations and vectors.
 */
using UnityEngine;

[System.Serializable]
public class MapData {
	public Vector2 inMap = Vector2.zero;
	public float[] outRotate;
	public Vector2[] outMap;
}
