/*
 * Gives non-kinematic rigidbodies on the chosen layers a push velocity when the character
 * controller walks into them, with speed capped at the walk speed.
 */
using UnityEngine;

public class PlatformerPushBodies : MonoBehaviour {
	private PlatformerController controller;

	public float pushPower = 0.5f;

	public LayerMask pushLayers = -1;
	
	// Use this for initialization
	void Start () {
		controller = GetComponent("PlatformerController") as PlatformerController;
	}
	
	void OnControllerColliderHit (ControllerColliderHit hit) {
		Rigidbody body = hit.collider.attachedRigidbody;
		
		if (body == null || body.isKinematic)
			return;
		
		// Converts the layer to a bit, so layer 8 becomes 256, and tests it against the mask. The
		// default of -1 sets every bit.
		int bodyLayerMask = 1 << body.gameObject.layer;
		
		if ((bodyLayerMask & pushLayers.value) == 0)
			return;
		
		// Hits moving steeply downward, such as landing on the body, are ignored.
		if (hit.moveDirection.y < -0.3F)
			return;
		
		Vector3 pushDir = new Vector3 (hit.moveDirection.x, 0, hit.moveDirection.z);
		
		body.velocity = pushDir * pushPower * Mathf.Min(controller.GetSpeed(), controller.movement.walkSpeed);
	}
}
