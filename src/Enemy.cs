/*
 * Walks an enemy sideways at speed, turns it around at platform end caps and kills the player on
 * trigger contact. It dies in the lower death zone or when the manager sends Defeated. Dying shuts
 * down the required ActionEvent before destroying the object, so the manager drops it from its
 * list. saveTRObject and loadTRObject store and restore the transform through a CurrentStatus.
 */
using UnityEngine;

[RequireComponent(typeof(ActionEvent))]
public class Enemy : MonoBehaviour
{
		public float 	speed;
		public GameObject explosion;

		void Update() {
				if (GameData.Instance.isTimeReverse || GameData.Instance.isPaused || GameData.Instance.isDead) {
						// Velocity is zeroed on every such frame, so the enemy also stops moving
						// vertically.
						rigidbody.velocity = new Vector3(0, 0, 0);
						return;
				}
				rigidbody.velocity = new Vector3(speed, rigidbody.velocity.y, rigidbody.velocity.z);
				// Pins z to 0 so the enemy stays on the game's plane.
				transform.position = new Vector3(transform.position.x, transform.position.y, 0);
		}

		void OnTriggerEnter(Collider objectHit) {
				if (objectHit.gameObject.tag == "Player") {
						objectHit.gameObject.SendMessage("OnDeath", SendMessageOptions.DontRequireReceiver);
				}
				if (objectHit.name == "Death Zone Down") {
						Die();
				}
		}
		//if the platform ends change walking direction
		void OnCollisionEnter(Collision collision) {
				// Only the cap in the walking direction flips speed, so touching the cap behind
				// the enemy cannot reverse it a second time.
				if ((collision.gameObject.name == "Platform - End Cap Left(Clone)" && speed < 0) || 
						(collision.gameObject.name == "Platform - End Cap Right(Clone)" && speed > 0)) {
						speed *= -1;
				}
		}

		public void Die() {
				// Unregisters from the manager first, so its list never keeps an entry for a
				// destroyed enemy.
				gameObject.GetComponent<ActionEvent>().shutdown();
				Destroy(gameObject);
		}

		//displays explosion and delete enemy
		void Defeated() {
				Instantiate(explosion, transform.position, Quaternion.identity);
				GameData.Instance.enemiesDefeated++;
				Die();
		}
		
		//saves position and movement status of the enemy
		public void saveTRObject() {
				CurrentStatus status = new CurrentStatus();
				status.position = transform.position;
				status.rotation = transform.rotation;
				// The snapshot goes out as a message to other components on this object, and is
				// dropped if none handles PushTRObject.
				gameObject.SendMessage("PushTRObject", status, SendMessageOptions.DontRequireReceiver);
		}
		
		//loads position from save
		public void loadTRObject(TRObject trObject) {
				CurrentStatus status = (CurrentStatus)trObject;
				transform.position = status.position;
				transform.rotation = status.rotation;
		}

		public class CurrentStatus : TRObject {
				public Vector3 position;
				public Quaternion rotation;
		}
}
