using UnityEngine;

/// <summary>
/// The level's bounds, on the object named LevelAttributes.
/// </summary>
public class LevelAttributes : MonoBehaviour {
	public Rect bounds;

	public static LevelAttributes GetInstance() {
		return GameObject.Find("LevelAttributes").GetComponentInChildren<LevelAttributes>();
	}
}
