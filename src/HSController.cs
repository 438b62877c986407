/*
 * The player's name for the online leaderboard. SetName takes the name panel's text, refuses an
 * empty or blank one and saves it with NameSetted, which lets the panel close. startPostScores
 * sends the saved name with a score through HighScoreScript, and nothing while no name is set.
 */
using UnityEngine;
using SecPlayerPrefs;

public class HSController : MonoBehaviour {

	public static HSController Instance;

	public bool isGoHereWithHighScorePanel;

	void Awake () {
		Instance = this;
	}

	public void SetName (string playerName) {
		if (string.IsNullOrWhiteSpace (playerName)) {
			return;
		}
		SecurePlayerPrefs.SetString ("PlayerName", playerName.Trim ());
		SecurePlayerPrefs.SetInt ("NameSetted", 1);
	}

	public void startPostScores (int score) {
		if (SecurePlayerPrefs.GetInt ("NameSetted") == 0) {
			return;
		}
		HighScoreScript.AddNewHighScore (SecurePlayerPrefs.GetString ("PlayerName"), score);
	}
}
