using UnityEngine;

/// <summary>
/// The player: walks with the Horizontal axis, dies on OnDeath, and reverses time while the
/// TimeReverse button is held.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class PlatformerController : MonoBehaviour {

	public class Movement {
		public float walkSpeed = 3.0f;
	}

	public Movement movement = new Movement();

	private Vector3 velocity;
	private CharacterController controller;

	void Awake() {
		controller = GetComponent<CharacterController>();
	}

	void Update() {
		GameData.Instance.isTimeReverse = Input.GetButton("TimeReverse");
		velocity = Vector3.zero;
		if (GameData.Instance.isTimeReverse || GameData.Instance.isPaused || GameData.Instance.isDead) {
			return;
		}
		velocity.x = Input.GetAxis("Horizontal") * movement.walkSpeed;
		// Move reports what the player runs into, so PlatformerPushBodies can push it.
		controller.Move(velocity * Time.deltaTime);
	}

	void OnDeath() {
		GameData.Instance.isDead = true;
	}

	public Vector3 GetVelocity() {
		return velocity;
	}

	public float GetSpeed() {
		return Mathf.Abs(velocity.x);
	}
}
