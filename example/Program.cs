/*
 * Builds the scene in code from a few static helpers that the tests reuse as well. Make adds a
 * solid box collider, Trigger adds a second box marked as a trigger, Recorded pairs a script with
 * a TimeReverse recorder, and MakeEnemy and Explosion combine these. Objects are later looked up
 * by name and in creation order, so the names and the order of creation in BuildLevel matter. Each
 * input line is run as a frame of 0.02 s.
 */
using UnityEngine;

/// <summary>
/// The host's part: builds a level, or with the argument highscores the highscore screen, as a
/// scene would hold it, then runs one frame for each line of standard input.
/// </summary>
public class Program {
	static void Main(string[] args) {
		if (args.Length > 0 && args[0] == "highscores") {
			new GameObject("HighscoreHUD").AddComponent<HigschoreHUD>();
		} else {
			BuildLevel();
		}
		string line;
		// ReadLine returns null at the end of input, which ends the loop. An empty line still runs
		// a frame, with nothing held.
		while ((line = System.Console.ReadLine()) != null) {
			Scene.Frame(0.02f, line);
		}
	}

	public static void BuildLevel() {
		// The object must be named LevelAttributes, because LevelAttributes.GetInstance finds it
		// by that name. The rect spans x from -30 to 30 and y from -10 to 20.
		new GameObject("LevelAttributes").AddComponent<LevelAttributes>().bounds = new Rect(-30, -10, 60, 30);
		ActionEventManager manager = new GameObject("ActionEventManager").AddComponent<ActionEventManager>();
		// Each clip comes from Resources/Sounds beside the program. A missing file loads as null,
		// so the cast gives null instead of failing.
		manager.up = (AudioClip)Resources.Load("Sounds/up");
		manager.down = (AudioClip)Resources.Load("Sounds/down");
		manager.left = (AudioClip)Resources.Load("Sounds/left");
		manager.right = (AudioClip)Resources.Load("Sounds/right");
		manager.success = (AudioClip)Resources.Load("Sounds/success");
		manager.fail = (AudioClip)Resources.Load("Sounds/fail");
		GameObject player = Player(0, 1);
		GameObject view = new GameObject("Main Camera");
		view.AddComponent<Camera>();
		view.AddComponent<CameraScrolling>().target = player.transform;
		// This one template serves the crystal and both enemies.
		GameObject explosion = Explosion();

		Recorded<NormalPlatform>(Make("Platform", -7, -0.5f, 18, 1));
		// Its solid collider first, then a larger trigger.
		Recorded<FallingPlatform>(Trigger(Make("Falling Platform", 4, -0.5f, 4, 1), 4, 2)).fallSpeed = 5;
		Recorded<RotatePlatform>(Make("Rotating Platform", 10, 2, 3, 0.5f)).rotateSpeed = 45;
		Recorded<NormalPlatform>(Make("Platform", 12, -0.5f, 8, 1));
		MakeEnemy(-12, explosion);
		MakeEnemy(12, explosion);

		// The crystal has only a trigger collider, so it is not solid.
		EnergyCrystal crystal = Trigger(new GameObject("Energy Crystal"), 1, 1).AddComponent<EnergyCrystal>();
		crystal.transform.position = new Vector3(-3, 1, 0);
		crystal.value = 100;
		crystal.rotateSpeed = 90;
		crystal.crystalExplosion = explosion;
		Make("Box", -6, 1, 1, 1).AddComponent<Rigidbody>();
		Trigger(new GameObject("Death Zone Down"), 100, 1).transform.position = new Vector3(0, -8, 0);
	}

	public static GameObject Player(float x, float y) {
		GameObject player = new GameObject("Player");
		player.tag = "Player";
		player.transform.position = new Vector3(x, y, 0);
		player.AddComponent<PlatformerController>();
		// AddComponent<PlatformerController> has already added a CharacterController through its
		// RequireComponent attribute, so this lookup finds it. The player is 1 wide and 2 tall.
		player.GetComponent<CharacterController>().size = new Vector3(1, 2, 1);
		player.AddComponent<PlatformerPushBodies>();
		player.AddComponent<CameraTargetAttributes>();
		return player;
	}

	// An enemy between two end caps, 3 units to each side.
	public static Enemy MakeEnemy(float x, GameObject explosion) {
		Make("Platform - End Cap Left(Clone)", x - 3, 1, 1, 2);
		Make("Platform - End Cap Right(Clone)", x + 3, 1, 1, 2);
		GameObject enemy = Make("Enemy", x, 1, 1, 1);
		enemy.AddComponent<Rigidbody>();
		// The physics step only reports overlaps where one side has a body or a character
		// controller. Without this Rigidbody, the enemy would get no report against the caps,
		// which are plain colliders.
		Enemy e = Recorded<Enemy>(Trigger(enemy, 1.2f, 1.2f));
		e.speed = 1;
		e.explosion = explosion;
		return e;
	}

	// A script that records snapshots, and the TimeReverse that keeps them.
	public static T Recorded<T>(GameObject g) where T : Component {
		T script = g.AddComponent<T>();
		// TimeReverse must sit on the same object, since it reaches the script only through
		// SendMessage on its own object.
		g.AddComponent<TimeReverse>();
		return script;
	}

	public static GameObject Explosion() {
		// The prefab loads as a template that is not in the scene, so these components act only on
		// copies made with Instantiate. If the file is missing, Load gives null and the next line
		// throws.
		GameObject explosion = (GameObject)Resources.Load("Items/Explosion");
		explosion.AddComponent<ParticleEmitter>();
		explosion.AddComponent<StopEmittingAfterDelay>();
		return explosion;
	}

	// An object with a solid collider.
	public static GameObject Make(string name, float x, float y, float width, float height) {
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		g.AddComponent<Collider>().size = new Vector3(width, height, 1);
		return g;
	}

	public static GameObject Trigger(GameObject g, float width, float height) {
		// This adds a second collider to the same object. The physics step skips pairs on one
		// object, so the trigger never reports the object's own solid collider.
		Collider trigger = g.AddComponent<Collider>();
		trigger.size = new Vector3(width, height, 1);
		trigger.isTrigger = true;
		return g;
	}
}
