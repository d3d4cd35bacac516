/*
 * String tags naming enemy kinds, which registerDestroy uses to classify kills.
 */
using UnityEngine;
[System.Serializable]
public class EnemyTypes  {
	
	public static string MDU ="mdu";
	 public static string RECOGNIZER = "recognizer";
	 public static string TURRET = "turret";
	
}
