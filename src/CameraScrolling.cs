/*
 * Follows a target by easing the camera each LateUpdate toward a goal position. The goal starts
 * from the target's position plus offsets from an optional CameraTargetAttributes and a velocity
 * look-ahead, then is pushed back inside the LevelAttributes bounds. To measure the bounds, the
 * camera is moved to the goal, the viewport corners are projected, and the transform is restored
 * before returning. With freezeVerticalMovment the height is pinned to verticalPosition and x is
 * shifted by horizantalPosition.
 */
using UnityEngine;

public class CameraScrolling : MonoBehaviour {

	public Transform target;

	public float distance = 15.0f;

	public float springiness = 4.0f;

	public float verticalPosition;

	public float horizantalPosition;

	public bool freezeVerticalMovment = false;

	private Rect levelBounds;

	private LevelAttributes levelAttributes;
	// Use this for initialization
	void Start () {
		if(target) {
			// Interpolation smooths the rigidbody between physics steps, so a camera that follows
			// in LateUpdate does not see jerky motion.
			targetRigidbody = target.GetComponent("Rigidbody") as Rigidbody;
			if(targetRigidbody)
				targetRigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		}
	}

	void Awake() {
		levelAttributes = LevelAttributes.GetInstance();
		levelBounds = levelAttributes.bounds;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		Vector3 goalPos = GetGoalPosition();


		// The step is Time.deltaTime * springiness: at 60 fps with 4 it covers about 6.7% of the
		// remaining gap each frame. Lerp clamps the factor at 1, so a very slow frame snaps
		// straight to the goal.
		transform.position = Vector3.Lerp(transform.position, goalPos, Time.deltaTime * springiness);
	
	}

	private Rigidbody targetRigidbody;

	public Vector3 GetGoalPosition () {
		if (!target)
			return transform.position;

		// Calculate the current & goal positions of the camera
		
		float heightOffset = 0.0f;
		float distanceModifier = 1.0f;
		float lookAheadFactor = 0.0f;
		Vector2 maxLookAhead = new Vector2(0f,0f);

		CameraTargetAttributes targetAttributes =  target.GetComponent("CameraTargetAttributes") as CameraTargetAttributes;
		if(targetAttributes) {
			heightOffset = targetAttributes.heightOffset;
			distanceModifier = targetAttributes.distanceModifier;
			lookAheadFactor = targetAttributes.velocityLookAhead;
			maxLookAhead = targetAttributes.maxLookAhead;
		}

		// Places the camera distance * distanceModifier units behind the target on z.
		Vector3 newPos = target.position + new Vector3(0, heightOffset, -distance * distanceModifier);

		Vector3 targetVelocity = Vector3.zero;
		targetRigidbody = target.GetComponent("Rigidbody") as Rigidbody;
		if(targetRigidbody) {
			targetVelocity = targetRigidbody.velocity;
		}
		// When both are present, the controller's velocity replaces the rigidbody's.
		PlatformerController controller = target.GetComponent("PlatformerController") as PlatformerController;
		if(controller) {
			targetVelocity = controller.GetVelocity();
		}
		
		// With a velocity x of 10 and the factor 0.15, the offset is 1.5, inside the default limit
		// of 3; a velocity of 30 would be clamped to 3.
		Vector3 lookAheadOffset = targetVelocity * lookAheadFactor;
		lookAheadOffset.x = Mathf.Clamp(lookAheadOffset.x, -maxLookAhead.x, maxLookAhead.x);
		lookAheadOffset.y = Mathf.Clamp(lookAheadOffset.y, -maxLookAhead.y, maxLookAhead.y);
		lookAheadOffset.z = 0;
		newPos += lookAheadOffset;
		
		if(freezeVerticalMovment) {
			newPos.x = newPos.x - horizantalPosition;
			newPos.y = verticalPosition;
		}
		
		// Restrict the end positions to stay in bounds
		Vector3 restrictOffset = Vector3.zero;
		Vector3 oldPos = transform.position;
		
		// Max bounds
		transform.position = newPos;
		// get pixelsize on target pos
		Vector3 positionInViewport = camera.WorldToViewportPoint(target.position);
		Vector3 worldMaxInViewport = camera.ViewportToWorldPoint(new Vector3(1,1,positionInViewport.z));
		// Get the difference
		restrictOffset.x = Mathf.Min(levelBounds.xMax - worldMaxInViewport.x, 0f);
		restrictOffset.y = Mathf.Min(levelBounds.yMax - worldMaxInViewport.y, 0f);
		newPos += restrictOffset;
		
		// Min bounds
		transform.position = newPos;
		Vector3 worldMinInViewport = camera.ViewportToWorldPoint(new Vector3(0,0,positionInViewport.z));
		// The bottom-left correction is applied after the top-right one, so when the view is
		// larger than the level the min bound wins.
		restrictOffset.x = Mathf.Max(levelBounds.xMin - worldMinInViewport.x, 0f);
		restrictOffset.y = Mathf.Max(levelBounds.yMin - worldMinInViewport.y, 0f);
		
		newPos += restrictOffset;

		if(freezeVerticalMovment) {
			// Applied again because the bound corrections may have moved y.
			newPos.y = verticalPosition;
		}

		// GetGoalPosition is public and moved the camera only to measure, so the real position is
		// put back.
		transform.position = oldPos;
		
		return newPos;
	}
}
