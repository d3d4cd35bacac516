/*
 * Stores each sublevel's best score under "subLevel_" plus the level number, and the highest
 * sublevel reached, in PlayerPrefs. setScore keeps the higher of the stored and the new score,
 * then raises the highest sublevel. setStartingLevel records the starting level and copies that
 * level's best score into "score".
 */
using UnityEngine;

[System.Serializable]
public class DataManager : MonoBehaviour
{
	public static bool initialized = false;

	public static void initialize () {
		if (initialized == true) {
			return;
		}
		initialized = true;
	}

	public static void resetScoresAndLevels () {
		// DeleteAll erases every PlayerPrefs key, not just the score keys, and highestSubLevel is
		// then written back as 0.
		PlayerPrefs.DeleteAll();
		
		PlayerPrefs.SetInt("highestSubLevel", 0);
	}
	
	public static void setScore ( int level, int score ) {

		Debug.Log("setScore - level: " + level + ", score: " + score);


		string key = "subLevel_" + level;
		
		int highScore;
		if (PlayerPrefs.HasKey(key) == true) {
			highScore = PlayerPrefs.GetInt(key);
			Debug.Log("New high score for subLevel? current high score: " + highScore + ", new score: " + score);
			// Only a strictly higher score replaces the stored one.
			if (highScore < score) {
				PlayerPrefs.SetInt(key, score);
			}
		}
		else   {
			Debug.Log("Did not find key for subLevel Score");
			PlayerPrefs.SetInt(key, score);
		}
		updateHighestSubLevel(level);
	}
	
	public static void setStartingLevel (int value) {
		PlayerPrefs.SetInt("startingLevel", value);
		PlayerPrefs.SetInt("score", getScore(value));
	}

	public static void updateHighestSubLevel (int value) {
		// GetInt returns 0 for a missing key, so any positive level is stored the first time it is
		// reported.
		int highestSubLevel = PlayerPrefs.GetInt("highestSubLevel");
		if (value > highestSubLevel) {
			Debug.Log ("NEW HIGH LEVEL: " + value);
			PlayerPrefs.SetInt("highestSubLevel", value);
		}
	}
	
	public static int getScore (int level) {
		string key = "subLevel_" + level;
		if (PlayerPrefs.HasKey(key)) {
			return PlayerPrefs.GetInt(key);
		}
		else {
			return 0;
		}
	}
	
	public static int getHighestSubLevel () {
		return PlayerPrefs.GetInt("highestSubLevel");
	}
}
