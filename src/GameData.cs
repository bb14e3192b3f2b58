/// <summary>
/// The game's shared state, one instance for all scripts.
/// </summary>
public class GameData {
	private static GameData instance;

	public static GameData Instance {
		get {
			if (instance == null) {
				instance = new GameData();
			}
			return instance;
		}
	}

	public bool isTimeReverse;
	public bool isPaused;
	public bool isDead;
	public bool isGameOver;
	public int crystalEnergy;
	public int crystalsCollected;
	public int enemiesDefeated;
}
