/*
 * Turns this object into a target for an arrow-key sequence. On Start it registers with the
 * scene's ActionEventManager object, places an indicator above itself and rolls a random sequence.
 * The manager then reads that sequence and switches the indicator's opacity through select, and
 * shutdown unregisters the target and destroys the indicator. If no manager object exists, the
 * component stays inactive, and Update and select do nothing.
 */
using UnityEngine;

public class ActionEvent : MonoBehaviour {
		public int difficulty = 4;
		private bool isActive;
		private ActionEventManager manager;
		private int[] keySequenz;
		private GameObject indicator;
		
		void Start() {
				if (GameObject.Find("ActionEventManager") != null) {
						isActive = true;
						manager = GameObject.Find("ActionEventManager").GetComponent<ActionEventManager>();
						manager.addActionEvent(this);
						Vector3 pos = transform.position;
						// The indicator spawns a full collider height above the pivot, but Update
						// then keeps it at half the height plus 0.5.
						pos.y += collider.bounds.size.y;
						indicator = (GameObject)Instantiate(Resources.Load("Items/ActionEventIndicater"), pos, Quaternion.identity);
						createKeySequenz();
				}else {
						isActive = false;
				}
		}

		void Update() {
				if (isActive) {
						indicator.transform.position = new Vector3(transform.position.x, transform.position.y + collider.bounds.size.y / 2 + 0.5f, indicator.transform.position.z);
				}
		}
		
		void createKeySequenz() {
				// The length is fixed from difficulty at Start, so a later change to difficulty
				// does not resize it. With the default 4 there are four entries, each 0 to 3,
				// because the integer Random.Range excludes its upper bound.
				keySequenz = new int[difficulty];
				for (int i = 0; i < difficulty; i++) {
						//0 means up, 1 down, 2 left, 3 right
						keySequenz [i] = Random.Range(0, 4);
				}
		}

		public void select(bool value) {
				if (isActive) {
						if (value) {
								//make indicator opaque
								indicator.renderer.material.color = new Color(1f, 1f, 1f, 1);
						}else {
								//make indicator transparent.
								indicator.renderer.material.color = new Color(1f, 1f, 1f, 0.2f);
						}
				}
		}

		public int[] getKeySequenz() {
				return keySequenz;
		}

		public void shutdown() {
				isActive = false;
				if (manager != null) {
						manager.removeEvent(this);
				}
				Destroy(indicator);
		}

}
