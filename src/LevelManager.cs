/*
 * Prepares a level for the current player and runs its pause and ending screens. Start registers
 * this manager with GameManager, counts the Enemy- and Turret-tagged objects and numbers them with
 * uids. It then destroys those whose uid is in the current player's destroyed list. Update,
 * pauseGame and resumeGame switch time scale and audio volume, and OnGUI covers the screen while
 * paused. The ending methods disable the tank and instantiate the end, stats or death prefabs.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class LevelManager : MonoBehaviour
{
	public int recognizerCount = 5;
	public int mduCount = 0;
	public int turretCount = 0;
	
	public Texture2D closeOverlayGfx = null;
	public GUIStyle labelStyle;
	
	public GameObject endScreenPrefab;
	public GameObject endStatsPrefab;
	public GameObject deathAnimPrefab;
	
	private double myAlpha = 0;
	private int countdown = 12;

	private Texture2D specialTexture = null;
	private AudioClip audioPeice = null;
	private bool isLastLevel = false;
	
	public bool canPause = true;
	
	public static bool levelComplete = false;

	// Use this for initialization
	public void Start ()
	{
		levelComplete = false;
		GameManager.currentLevelManager = this;
		GameObject levelArt = GameObject.Find("Level");
		
		if (levelArt) {
			levelArt.tag = "Wall";
		}
		
		// Recomputed from the scene, so values set in the inspector are overwritten.
		recognizerCount = 0;
		mduCount = 0;
		turretCount = 0;
		
		Array allRecognizers = GameObject.FindGameObjectsWithTag("Enemy");
		Array allTurrets = GameObject.FindGameObjectsWithTag("Turret");
		
		foreach (GameObject enemy in allRecognizers)		
		{
		  RecognizerScript rs = enemy.GetComponent("RecognizerScript") as RecognizerScript;
		  // Recognizers and destroyers share one uid sequence based on how many enemies came
		  // before; for the order recognizer, destroyer, recognizer the uids are 0, 1, 2.
		  rs.uid = mduCount+recognizerCount;
		  if (rs.isDestroyer) {
		  	mduCount ++;
		  } else {
			recognizerCount ++;
		  }
		}
		
		foreach (GameObject tur in allTurrets)		
		{
			TurretScript ts = tur.GetComponent("TurretScript") as TurretScript;
			ts.uid = turretCount;
			turretCount ++;
		}


		
		myAlpha = 0;
			
		// Destroy all enemies who have been taken out in play #1
		double currentDestroyCount = 0;
		double currentDestroyMDUCount = 0;
		double currentDestroyTurretCount = 0;
		Array currentDestroyedRecognizers = null;
		Array currentDestroyedTurrets = null;
		
		
		// Any player other than 1 is treated as player two.
		if( GameManager.currentPlayer == 1 ) {
			currentDestroyCount = GameManager.playerOneDestroyCount;
			currentDestroyMDUCount = GameManager.playerOneMDUDestroyCount;
			currentDestroyTurretCount = GameManager.playerOneTurretDestroyCount;
			currentDestroyedRecognizers = GameManager.playerOneDestroyedRecs;
			currentDestroyedTurrets = GameManager.playerOneDestroyedTurs;
		}else {
			currentDestroyCount = GameManager.playerTwoDestroyCount;
			currentDestroyMDUCount = GameManager.playerTwoMDUDestroyCount;
			currentDestroyTurretCount = GameManager.playerTwoTurretDestroyCount;
			currentDestroyedRecognizers = GameManager.playerTwoDestroyedRecs;
			currentDestroyedTurrets = GameManager.playerTwoDestroyedTurs;
		}
		
		for( int i = 0; i < allRecognizers.length; i++ ){
			GameObject enemy = allRecognizers[i] as GameObject;
			RecognizerScript rs = enemy.GetComponent("RecognizerScript") as RecognizerScript;
			
			if (containsValue( currentDestroyedRecognizers, rs.uid )){
				// Each removed non-destroyer raises the shared static RecognizerScript.speed by
				// SPEED_INCREASE.
				if (rs.isDestroyer == false) {
					RecognizerScript.speed = RecognizerScript.speed + RecognizerScript.SPEED_INCREASE;
				}
				Destroy( enemy );
			}
		}
		
		for( int i = 0; i < allTurrets.length; i++ ){
			GameObject tur = allTurrets[i] as GameObject;
			TurretScript ts = tur.GetComponent("TurretScript") as TurretScript;
			
			if (containsValue( currentDestroyedTurrets, ts.uid )){
				Destroy( tur );
			}
		}
		
		
	}
	
	public bool containsValue( Array array, int value )
	{
		// A null list counts as containing nothing; each element is compared with value through
		// the Boo runtime's equality operator.
		if (array == null) {
			return false;
		}
		for (int i = 0; i < array.length; i++) {
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(array[i], value)) {
				return true;
			}
		}
		return false;
	}

	[Boo.Lang.DuckTyped]
	public object sortArray( object a, object b )
	{
		// Returns b minus a; for a=3 and b=5 the result is 2.
		return Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", b, a);
	}

	public void disableTank () {
		// Disable Player Object so you cant move
		GameObject player = GameObject.FindWithTag("Player");
		TankController tc = player.GetComponent("TankController") as TankController;
		tc.enabled = false;
	}

	public void showFinal ()
	{
		disableTank ();
		// True only when the current level number equals numberOfLevels.
		isLastLevel = (GameManager.getCurrentLevel() == GameManager.numberOfLevels);
		Instantiate(endStatsPrefab, new Vector3(0,0,0), Quaternion.identity); 
	}

	private void playAudioAsset(){
		// Plays only when a clip is assigned and ready to play.
		if(audio.clip && audio.clip.isReadyToPlay) audio.Play();
	}
	
	public IEnumerator reloadLevel (double deathType)
	{
		// A deathType of 1 shows the death animation and waits 1.25 seconds before reloading; any
		// other value reloads at once.
		if( deathType == 1){
			showDeathAnim();
			yield return new WaitForSeconds(1.25f);
		}
		
		GameManager.reloadLevel();
		
		yield return null;
	}

	public void showEndAnimation (double deathType)
	{
		disableTank();
		Debug.Log("***** DEATH TYPE ******** " + deathType);
		// A deathType of 0 shows the end screen immediately; any other value plays the death
		// animation and shows the end screen one second later, invoked by method name.
		if( deathType == 0){
			showEndScreen ();
		}else {
			Instantiate(deathAnimPrefab, new Vector3(0, 0, 0), Quaternion.identity);
			Invoke("showEndScreen", 1f);
		}
	}
	
	public void showDeathAnim ()
	{
		Instantiate(deathAnimPrefab, new Vector3(0, 0, 0), Quaternion.identity);
	}

	public void showEndScreen ()
	{
		Instantiate(endScreenPrefab, new Vector3(0,0,0), Quaternion.identity); 
	}

	public void pauseGame ()
	{
		if (canPause == false) return;
		// A time scale of 0 freezes scaled time and a volume of 0 mutes all audio; resumeGame sets
		// both back to 1, not to their earlier values.
		Time.timeScale = 0;
		AudioListener.volume = 0;
	}

	public void resumeGame ()
	{
		Time.timeScale = 1;
		AudioListener.volume = 1;
	}

	public void Update ()
	{
		if (Input.GetKeyDown(KeyCode.I) && Time.timeScale != 0){
			pauseGame();
		}

		if (Time.timeScale == 0 && Input.GetAxisRaw("Fire1") > 0){
			resumeGame();
		}
	}
	
	public static Texture2D pauseScreen;
	
	public void OnGUI () {
		// The large negative depth draws this GUI in front of GUI drawn at higher depths.
		GUI.depth = -1039687680;
		if (Time.timeScale == 0) {
			// The rectangle is 4 pixels larger than the screen in each dimension.
			GUI.DrawTexture(new Rect(0, 0, Screen.width + 4, Screen.height + 4), pauseScreen);
		}
	}
}
