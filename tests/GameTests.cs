using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene and fresh flags, builds its objects as the example does,
// runs frames with input lines and reads what the stand-in shows.
public class GameTests {
	/// <summary>
	/// These are indexed by the numbers in a key sequence, 0 to 3. In lower case they match the
	/// sound clips that Program loads.
	/// </summary>
	static readonly string[] keys = { "Up", "Down", "Left", "Right" };
	StringWriter screen = new StringWriter();

	public GameTests() {
		// Clear reads two empty input lines, so neither the held set nor the previous set keeps a
		// button. Otherwise a first press might not count as new.
		Scene.Clear();
		GameData data = GameData.Instance;
		// GameData is a lazy singleton that outlives each test, so every flag and counter is set
		// back by hand.
		data.isTimeReverse = data.isPaused = data.isDead = data.isGameOver = false;
		data.crystalEnergy = data.crystalsCollected = data.enemiesDefeated = 0;
		Console.SetOut(screen);
	}

	static void Run(string input, int frames = 1) {
		for (int i = 0; i < frames; i++) Scene.Frame(0.02f, input);
	}

	static void Press(string key) {
		// One frame holds the key and one holds nothing, so the next Press counts again as a fresh
		// button-down.
		Run(key);
		Run("");
	}

	// What was shown since the last call.
	string Shown() {
		string shown = screen.ToString();
		screen.GetStringBuilder().Clear();
		return shown;
	}

	static ActionEvent Target() {
		return GameObject.Find("Enemy").GetComponent<ActionEvent>();
	}

	static float Alpha(ActionEvent e) {
		// The private indicator field is read by reflection. In these tests its material alpha is
		// 1 on the selected target and 0.2 on the others.
		object indicator = typeof(ActionEvent).GetField("indicator", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(e);
		return ((GameObject)indicator).renderer.material.color.a;
	}

	[Fact]
	public void FullSequenceDefeatsTheTargetAndSelectsTheNext() {
		// An enemy made before the manager registers too.
		Program.MakeEnemy(-24, Program.Explosion());
		Program.BuildLevel();
		Run("");
		// GameObject.Find returns the first match in creation order, so this is the enemy at x =
		// -24, made before BuildLevel.
		ActionEvent first = Target();
		int[] sequence = first.getKeySequenz();
		Assert.Equal(1f, Alpha(first));
		Shown();
		Press(keys[sequence[0]]);
		string shown = Shown();
		// For example, a key index of 3 presses Right and expects the clip named right.
		Assert.Contains("Sound " + keys[sequence[0]].ToLower(), shown);
		// After a correct key, the first arrow's texture name changes its suffix from _0 to _1.
		Assert.Contains("Texture (360, 100, 64, 64) " + sequence[0] + "_1", shown);
		for (int i = 1; i < sequence.Length; i++) Press(keys[sequence[i]]);
		Assert.Contains("Sound success", Shown());
		// The implicit bool of a destroyed object is false, so this shows the enemy was removed at
		// the end of its frame.
		Assert.True(!first);
		Assert.Equal(1, GameData.Instance.enemiesDefeated);
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
		// One frame later, Find reaches the enemy at x = -12, which is now selected and shows a
		// fresh first arrow.
		Run("");
		Assert.Equal(1f, Alpha(Target()));
		Assert.Contains("Texture (360, 100, 64, 64) " + Target().getKeySequenz()[0] + "_0", Shown());
	}

	[Fact]
	public void WrongKeyLocksUntilStartRestartsTheSameSequence() {
		Program.BuildLevel();
		Run("");
		int[] sequence = Target().getKeySequenz();
		// (k + 1) % 4 always picks a different key. For a first key of 3 (Right) it presses 0
		// (Up).
		Press(keys[(sequence[0] + 1) % 4]);
		string shown = Shown();
		Assert.Contains("Sound fail", shown);
		Assert.Contains(sequence[0] + "_2", shown);
		// The correct key now plays no sound at all, so input stays locked.
		Press(keys[sequence[0]]);
		Assert.DoesNotContain("Sound", Shown());
		// Start removes the _2 mark. The sequence read before the mistake then still works in
		// full, so it was kept.
		Press("Start");
		Assert.DoesNotContain("_2", Shown());
		foreach (int key in sequence) Press(keys[key]);
		Assert.Equal(1, GameData.Instance.enemiesDefeated);
	}

	[Fact]
	public void TargetChangesWrapBothWaysAndRestartProgress() {
		Program.BuildLevel();
		// Creation order puts this enemy last, after those at -12 and 12. Target() still finds the
		// one at -12.
		ActionEvent third = Program.MakeEnemy(30, null).GetComponent<ActionEvent>();
		Run("");
		ActionEvent first = Target();
		Press(keys[first.getKeySequenz()[0]]);
		// Left from the first target wraps around to the one at x = 30.
		Press("TargetLeft");
		Assert.Equal(1f, Alpha(third));
		Assert.Equal(0.2f, Alpha(first));
		Press("TargetRight");
		Assert.Equal(1f, Alpha(first));
		Assert.Equal(0.2f, Alpha(third));
		Shown();
		Run("");
		// The earlier correct key no longer shows as pressed, because changing target restarted
		// progress.
		Assert.DoesNotContain("_1", Shown());
	}

	[Fact]
	public void AttackDisplayShowsAnArrowAStepUntilTheGameIsOver() {
		Program.BuildLevel();
		Run("");
		string shown = Shown();
		Assert.Contains("Attack: ", shown);
		// This counts the Texture lines in one frame's output, showing that four arrow images are
		// drawn.
		Assert.Equal(4, shown.Split("Texture").Length - 1);
		GameData.Instance.isGameOver = true;
		Run("");
		Assert.Equal("", Shown());
	}

	[Fact]
	public void EnemyWalksKillsThePlayerThenStandsAndDiesInTheDeathZone() {
		Enemy enemy = Program.MakeEnemy(0, null);
		Run("", 10);
		// After ten frames the enemy is right of its start at 0, so it walks without any input.
		Assert.True(enemy.transform.position.x > 0.15f);
		// The player is placed on the enemy, and one frame of overlap is enough to set isDead.
		Program.Player(enemy.transform.position.x, 1);
		Run("");
		Assert.True(GameData.Instance.isDead);
		float standing = enemy.transform.position.x;
		Run("", 5);
		Assert.Equal(standing, enemy.transform.position.x);
		// The death zone is made on the spot at the enemy's position, and the next frame removes
		// the enemy.
		Program.Trigger(new GameObject("Death Zone Down"), 100, 1).transform.position = enemy.transform.position;
		Run("");
		Assert.True(!enemy);
	}

	[Fact]
	public void EnemyTurnsOnlyWhenHeadingIntoACap() {
		// Touching the right, left, right and left cap: the first two heading into it.
		float[] offsets = { 2.1f, -2.1f, 2.1f, -2.1f };
		// Caps sit at x ± 3 and are 1 wide, so the enemy's 1-wide box at ±2.1 touches one, since
		// |2.1 - 3| = 0.9 ≤ (1 + 1) / 2. The enemies are 20 apart, so none reaches another's caps.
		float[] speeds = { 1, -1, -1, 1 };
		// Enemy 0 at +2.1 moving right turns to -1. Enemy 2 at the same spot moving left keeps -1.
		float[] after = { -1, 1, -1, 1 };
		Enemy[] enemies = new Enemy[4];
		for (int i = 0; i < 4; i++) {
			enemies[i] = Program.MakeEnemy(20 * i, null);
			enemies[i].transform.position = new Vector3(20 * i + offsets[i], 1, 0);
			enemies[i].speed = speeds[i];
		}
		Run("");
		for (int i = 0; i < 4; i++) Assert.Equal(after[i], enemies[i].speed);
	}

	[Fact]
	public void CrystalsAddTheirValueUpTo500AndDisappear() {
		EnergyCrystal crystal = null;
		for (int i = 0; i < 3; i++) {
			crystal = Program.Trigger(new GameObject("Energy Crystal"), 1, 1).AddComponent<EnergyCrystal>();
			crystal.value = 300;
			crystal.crystalExplosion = Program.Explosion();
		}
		// A loose body on the last one does not collect it.
		crystal.transform.position = new Vector3(5, 0, 0);
		Program.Make("Box", 5, 0, 1, 1).AddComponent<Rigidbody>();
		// The player overlaps the two crystals at the origin: 300 + 300 = 600, which is held at
		// 500, with two crystals collected.
		Program.Player(0, 0);
		Run("", 2);
		Assert.Equal(500, GameData.Instance.crystalEnergy);
		Assert.Equal(2, GameData.Instance.crystalsCollected);
		// Find gives the first match still in the scene, which is the third crystal, so the other
		// two were removed.
		Assert.Equal(crystal.gameObject, GameObject.Find("Energy Crystal"));
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
	}

	[Fact]
	public void FallingPlatformFallsOnceTouchedAndLosesItsColliderBelowTheLevel() {
		new GameObject("LevelAttributes").AddComponent<LevelAttributes>().bounds = new Rect(-30, -10, 60, 30);
		FallingPlatform platform = Program.Trigger(Program.Make("Falling Platform", 0, -0.5f, 4, 1), 4, 2).AddComponent<FallingPlatform>();
		platform.fallSpeed = 10;
		GameObject player = Program.Player(10, 1);
		// At x = 10 the player is far from the trigger, which spans x from -2 to 2, so the
		// platform stays put.
		Run("", 5);
		Assert.Equal(-0.5f, platform.transform.position.y);
		// The player's 1 × 2 box, from y 0 to 2, now overlaps the 4 × 2 trigger, which spans y
		// from -1.5 to 0.5, and the platform starts to fall.
		player.transform.position = new Vector3(0, 1, 0);
		Run("", 5);
		Assert.True(platform.transform.position.y < -0.5f);
		Assert.True(platform.collider.enabled);
		// Sixty more frames carry the platform below y = -10, the bottom of the bounds, and its
		// collider switches off.
		Run("", 60);
		Assert.False(platform.collider.enabled);
	}

	[Fact]
	public void RotatingPlatformSwingsAroundAPoint3UnitsAlongX() {
		RotatePlatform platform = Program.Make("Rotating Platform", 0, 0, 3, 0.5f).AddComponent<RotatePlatform>();
		platform.rotateSpeed = 45;
		Run("", 50);
		// To 3 decimal places, the distance to (3, 0, 0) is still 3 after 50 frames.
		Assert.Equal(3f, (platform.transform.position - new Vector3(3, 0, 0)).magnitude, 3);
		Assert.NotEqual(Quaternion.identity, platform.transform.rotation);
	}

	// A level with the given bounds and a camera following the player, after one frame.
	static CameraScrolling Follow(GameObject player, Rect bounds) {
		new GameObject("LevelAttributes").AddComponent<LevelAttributes>().bounds = bounds;
		GameObject view = new GameObject("Main Camera");
		view.AddComponent<Camera>();
		CameraScrolling scrolling = view.AddComponent<CameraScrolling>();
		scrolling.target = player.transform;
		Run("");
		return scrolling;
	}

	[Fact]
	public void CameraFollowsWithSpringAndLooksAhead() {
		GameObject player = Program.Player(10, 0);
		CameraScrolling scrolling = Follow(player, new Rect(-100, -100, 200, 200));
		GameObject view = scrolling.gameObject;
		// springiness 4 × 0.02 of the way to (10, 0, -15)
		Assert.Equal(0.8f, view.transform.position.x, 3);
		Assert.Equal(-1.2f, view.transform.position.z, 3);
		Run("Horizontal=1");
		// Once the player walks right, the goal sits 0.45 ahead of it.
		Assert.Equal(player.transform.position.x + 0.45f, scrolling.GetGoalPosition().x, 3);
	}

	[Fact]
	public void CameraStaysInsideTheLevelAndKeepsItsFrozenHeight() {
		GameObject player = Program.Player(0, 0);
		CameraScrolling scrolling = Follow(player, new Rect(0, 0, 100, 50));
		GameObject view = scrolling.gameObject;
		Camera camera = view.camera;
		view.transform.position = scrolling.GetGoalPosition();
		// At depth 15 the half view is 15 × tan 30° ≈ 8.66 high and 8.66 × 1280 / 720 ≈ 15.40
		// wide. With the player at the origin, the goal is therefore pushed to about (15.40,
		// 8.66), and the lower-left corner lands on (0, 0).
		Vector3 corner = camera.ViewportToWorldPoint(new Vector3(0, 0, 15));
		Assert.Equal(0f, corner.x, 3);
		Assert.Equal(0f, corner.y, 3);
		player.transform.position = new Vector3(100, 50, 0);
		view.transform.position = scrolling.GetGoalPosition();
		// The same margins apply from the top right, so the goal becomes about (84.60, 41.34).
		corner = camera.ViewportToWorldPoint(new Vector3(1, 1, 15));
		Assert.Equal(100f, corner.x, 3);
		Assert.Equal(50f, corner.y, 3);
		scrolling.freezeVerticalMovment = true;
		scrolling.verticalPosition = 2;
		// A y of 2 is below 8.66, the lowest goal height the bounds allow, so the frozen height is
		// not clamped.
		Assert.Equal(2f, scrolling.GetGoalPosition().y);
	}

	[Fact]
	public void PlayerPushesOnlyLooseBodiesOnItsLayersSideways() {
		GameObject player = Program.Player(0, 0);
		// A mask of 1 holds only layer 0, so the box moved to layer 8 is skipped.
		player.GetComponent<PlatformerPushBodies>().pushLayers = 1;
		// All three boxes sit 0.9 from the player's centre, within its 1-wide controller. Their
		// heights (0 to 1, -0.5 to 0.5 and -1 to 0) all lie inside its -1 to 1.
		Rigidbody loose = Program.Make("Box", 0.9f, 0, 1, 1).AddComponent<Rigidbody>();
		Rigidbody kinematic = Program.Make("Box", 0.9f, 0.5f, 1, 1).AddComponent<Rigidbody>();
		kinematic.isKinematic = true;
		Rigidbody otherLayer = Program.Make("Box", 0.9f, -0.5f, 1, 1).AddComponent<Rigidbody>();
		otherLayer.gameObject.layer = 8;
		Run("Horizontal=1");
		Assert.Equal(1.5f, loose.velocity.x, 3);
		Assert.Equal(Vector3.zero, kinematic.velocity);
		Assert.Equal(Vector3.zero, otherLayer.velocity);
		loose.velocity = Vector3.zero;
		// This move is mostly downward, in the direction of about (0.45, -0.89), and pushes
		// nothing even though the box is touched.
		player.GetComponent<CharacterController>().Move(new Vector3(0.05f, -0.1f, 0));
		Assert.Equal(Vector3.zero, loose.velocity);
	}

	[Fact]
	public void PlayerWalksStopsWhenDeadAndReversesTimeWhileTheButtonIsHeld() {
		GameObject player = Program.Player(0, 0);
		Run("Horizontal=1", 10);
		// Walk speed 3 × 0.02 s × 10 frames = 0.6.
		Assert.Equal(0.6f, player.transform.position.x, 3);
		Run("TimeReverse Horizontal=1");
		Assert.True(GameData.Instance.isTimeReverse);
		Run("Horizontal=1");
		Assert.False(GameData.Instance.isTimeReverse);
		player.SendMessage("OnDeath", SendMessageOptions.DontRequireReceiver);
		Run("Horizontal=1", 10);
		Assert.True(GameData.Instance.isDead);
		// This is 0.6 plus the one walking frame after the reverse, 0.06. The ten frames after
		// death add nothing, and the player has no TimeReverse to play anything back.
		Assert.Equal(0.66f, player.transform.position.x, 3);
	}

	[Fact]
	public void TimeReversePlaysSnapshotsBackNewestFirst() {
		Program.BuildLevel();
		Transform[] moving = { GameObject.Find("Enemy").transform, GameObject.Find("Falling Platform").transform, GameObject.Find("Rotating Platform").transform };
		GameObject platform = GameObject.Find("Platform");
		List<(Vector3, Quaternion)[]> seen = new List<(Vector3, Quaternion)[]>();
		for (int frame = 0; frame < 40; frame++) {
			// From frame 20 the plain platform has no collider, and its snapshots from then on
			// record that.
			if (frame == 20) platform.collider.enabled = false;
			Run("Horizontal=1");
			seen.Add(moving.Select(t => (t.position, t.rotation)).ToArray());
		}
		// The falling platform must have moved, so the player walking right reached its trigger
		// within these frames.
		Assert.NotEqual(seen[0][1], seen[39][1]);
		for (int frame = 39; frame >= 19; frame--) {
			// The player is created before the recorded objects, so its Update sets isTimeReverse
			// before their TimeReverse components run in the same frame. The first reverse frame
			// therefore already restores frame 39.
			Run("TimeReverse");
			Assert.Equal(seen[frame], moving.Select(t => (t.position, t.rotation)).ToArray());
			// Snapshots from frame 20 onward restore the platform hidden, and the snapshot from
			// frame 19 shows it again.
			Assert.Equal(frame < 20, platform.renderer.enabled);
		}
	}

	[Fact]
	public void CircularBufferDropsTheOldestWhenFullAndPopsNullWhenEmpty() {
		CircularBuffer buffer = new CircularBuffer(4);
		TRObject[] pushed = new TRObject[5];
		for (int i = 0; i < 5; i++) {
			pushed[i] = new NormalPlatform.CurrentStatus();
			buffer.Push(pushed[i]);
		}
		// The buffer is made for 4 items, but after five pushes it gives back only the three
		// newest, newest first, and then null.
		Assert.Same(pushed[4], buffer.Pop());
		Assert.Same(pushed[3], buffer.Pop());
		Assert.Same(pushed[2], buffer.Pop());
		Assert.Null(buffer.Pop());
	}

	[Fact]
	public void HighscoresListBestFirstScrollAndExit() {
		// The names contain a space, so the score is split off at the last one: "player 12 120" is
		// player 12 with 120.
		File.WriteAllLines("highscores.txt", Enumerable.Range(1, 12).Select(i => "player " + i + " " + i * 10));
		new GameObject("HighscoreHUD").AddComponent<HigschoreHUD>();
		Run("");
		string shown = Shown();
		Assert.True(shown.IndexOf("player 12") < shown.IndexOf("player 11"));
		Assert.Contains("Label (1370, 210, 288, 100) MiddleRight 120", shown);
		Run("Down");
		Assert.Contains("(100, 200, 720, 100) MiddleLeft player 12", Shown());
		Run("Vertical=1");
		Assert.Contains("(100, 210, 720, 100) MiddleLeft player 12", Shown());
		Run("Exit");
		Assert.Contains("Level 0 loaded", Shown());
		Run("");
		Assert.Equal("", Shown());
		File.Delete("highscores.txt");
		// With the file gone, the list is empty and no error is raised.
		Assert.Empty(Highscore.Instance.getScoreList());
	}

	[Fact]
	public void EffectsSwitchChildEmittersOnlyOnAChangeAndStopAfterTheDelay() {
		SpecialEffectHandler handler = new GameObject("Effects").AddComponent<SpecialEffectHandler>();
		GameObject child = new GameObject("Jet");
		child.transform.parent = handler.transform;
		ParticleEmitter emitter = child.AddComponent<ParticleEmitter>();
		// A first call with false leaves the child emitter as it was. Only the later switches to
		// true and back reach it.
		handler.SetSpecialEffectActive(false);
		Assert.True(emitter.emit);
		emitter.emit = false;
		handler.SetSpecialEffectActive(true);
		Assert.True(emitter.emit);
		handler.SetSpecialEffectActive(false);
		Assert.False(emitter.emit);

		// The copy is in the scene with its own StopEmittingAfterDelay, which the template never
		// runs.
		GameObject explosion = (GameObject)UnityEngine.Object.Instantiate(Program.Explosion(), Vector3.zero, Quaternion.identity);
		Run("", 3);
		Assert.True(explosion.particleEmitter.emit);
		Run("", 5);
		// It is still emitting after 3 frames (0.06 s) but has stopped after 8 (0.16 s).
		Assert.False(explosion.particleEmitter.emit);
	}
}
