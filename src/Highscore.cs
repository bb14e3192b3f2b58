using System.Collections.Generic;
using System.IO;

public class Entry {
	public string name;
	public int score;
}

/// <summary>
/// Reads highscores.txt, one entry a line: the name, a space and the score.
/// </summary>
public class Highscore {
	private static Highscore instance;

	public static Highscore Instance {
		get {
			if (instance == null) {
				instance = new Highscore();
			}
			return instance;
		}
	}

	// Reads the file on each call, best score first.
	public List<Entry> getScoreList() {
		List<Entry> scoreList = new List<Entry>();
		if (!File.Exists("highscores.txt")) {
			return scoreList;
		}
		foreach (string line in File.ReadAllLines("highscores.txt")) {
			int space = line.LastIndexOf(' ');
			if (space < 0) {
				continue;
			}
			Entry e = new Entry();
			e.name = line.Substring(0, space);
			e.score = int.Parse(line.Substring(space + 1));
			scoreList.Add(e);
		}
		scoreList.Sort(delegate(Entry a, Entry b) { return b.score.CompareTo(a.score); });
		return scoreList;
	}
}
