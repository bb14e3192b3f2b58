/*
 * Per-target tuning that CameraScrolling reads for height, distance and look-ahead.
 */
using UnityEngine;

public class CameraTargetAttributes : MonoBehaviour {
	public float heightOffset;
	public float distanceModifier = 1.0f;
	public float velocityLookAhead = 0.15f;
	public Vector2 maxLookAhead = new Vector2(3f,3f);
}
