using UnityEngine;

/// <summary>
/// Records a snapshot of its object each frame through saveTRObject, and plays them back, newest
/// first, through loadTRObject while time is reversed.
/// </summary>
public class TimeReverse : MonoBehaviour {
	private CircularBuffer buffer = new CircularBuffer(1000);

	void Update() {
		if (GameData.Instance.isPaused) {
			return;
		}
		if (GameData.Instance.isTimeReverse) {
			TRObject trObject = buffer.Pop();
			if (trObject != null) {
				gameObject.SendMessage("loadTRObject", trObject, SendMessageOptions.DontRequireReceiver);
			}
		} else {
			// The snapshot comes back through PushTRObject.
			gameObject.SendMessage("saveTRObject", SendMessageOptions.DontRequireReceiver);
		}
	}

	void PushTRObject(TRObject trObject) {
		buffer.Push(trObject);
	}
}
