/*
 * Runs the title screen. The intro logo fades after four seconds, then keys 1 or 2 start one or
 * two players. A single player with saved progress is offered continue or new game, and the
 * instructions stay up until Fire1 starts the first level. Two flags choose which input Update
 * handles, and instructions take precedence over the continue menu.
 */
using UnityEngine;
[System.Serializable]
public class MainMenu : MonoBehaviour
{
	public Texture2D backgroundTexture;
	public GUITexture instructions;
	public GUITexture continueMenu;
	public GUIStyle labelStyle;
	
	bool showInstructions = false;
	
	bool showContinueMenu = false;
	
	bool loading = false;
	private double myAlpha;
	private bool fadeLogo;
	public bool pcBuild = false;
		public Texture2D webPause;
		public Texture2D pcPause;
		
	string outputMessage = "STANDARD";
	public Texture2D introLogo;

	/// <summary>
	/// Awake runs before any Start, so GameManager.isPCBuild is set before startLevelOne reads it.
	/// </summary>
	public void Awake(){
		GameManager.isPCBuild = pcBuild;
	}
	public void Start()
	{
		myAlpha = 1;
		fadeLogo = false;
		Invoke("startFading",4);
		// Both overlays start fully transparent and are stretched to cover the whole screen.
		instructions.color = new Color(0.5f,0.5f,0.5f,0);
		instructions.pixelInset = new Rect(0,0,Screen.width,Screen.height);
		continueMenu.color = new Color(1,1,1,0);
		outputMessage = "Screen Size: "+Screen.width+ " "+ Screen.height;
		continueMenu.pixelInset = new Rect(0,0,Screen.width,Screen.height);
		LevelManager.pauseScreen = (!pcBuild)? webPause : pcPause;
	}
	public void startFading(){
		fadeLogo = true;
	}
	
	public void Update()
	{
		if(showInstructions){
			// Alpha changes by 1 per second, so the instructions fade in and the continue menu
			// fades out over about a second.
			instructions.color = new Color(instructions.color.r,instructions.color.g,instructions.color.b,instructions.color.a+1*Time.deltaTime);
			continueMenu.color = new Color(continueMenu.color.r,continueMenu.color.g,continueMenu.color.b,continueMenu.color.a-1*Time.deltaTime);
			
			if(Input.GetButton("Fire1")){
				GameManager.playFirstLevel();
			}
		}else if(showContinueMenu){
			if(continueMenu.color.a < 1){
				continueMenu.color = new Color(continueMenu.color.r,continueMenu.color.g,continueMenu.color.b,continueMenu.color.a+1*Time.deltaTime);
			}
			outputMessage = "color: "+continueMenu.color.a;
			if(Input.GetKeyUp("c")){
				GameManager.restart();
				// Continue keeps saved progress: the saved score for startingLevel is loaded after
				// restart has zeroed it.
				GameManager.playerOneScore = DataManager.getScore(GameManager.startingLevel);
				continueMenu.color = new Color(continueMenu.color.r,continueMenu.color.g,continueMenu.color.b,1);
				showInstructions= true;
				outputMessage = "PRESSED CONTINUE GAME";
			}
			if(Input.GetKeyUp("n")){
				loading = true;
				GameManager.startingLevel = 1;
				// A new game clears saved data and starts from level 1.
				DataManager.resetScoresAndLevels();
				GameManager.restart();
				showInstructions= true;
				outputMessage = "PRESSED NEW GAME";
			}
		}else{
			if(Input.GetKeyUp("1")){
				outputMessage = "GOT KEY 1";
				loading = true;
				startLevelOne(false);
			}
			if(Input.GetKeyUp("2")){
				outputMessage = "GOT KEY 2";
				loading = true;
				startLevelOne(true);
			}
		}
	}
		public void OnGUI(){
			if(fadeLogo){
				// Alpha falls by 0.01 per OnGUI call rather than per second, so the fade speed
				// depends on how often OnGUI runs.
				myAlpha -= 0.01f;
			}
			Color tmpColor = GUI.color;
			
			tmpColor.a = (float)myAlpha;
			GUI.color = tmpColor;
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),introLogo);
		}
		
		public void startLevelOne(bool mp){
		GameManager.multiplayer = mp;
		if(mp){
			GameManager.startingLevel = 1;
			GameManager.restart();
			showInstructions= true;
			
		}else{
			GameManager.startingLevel = DataManager.getHighestSubLevel();
			// Resumes at the level after the highest saved one unless that is the last level. A
			// highest of 4 gives 5, and 15 stays 15.
			GameManager.startingLevel = (GameManager.startingLevel != GameManager.numberOfLevels)? GameManager.startingLevel+1 : GameManager.startingLevel;
			
			outputMessage = "StartingLevel: "+GameManager.startingLevel;
			if(GameManager.isPCBuild){
				GameManager.startingLevel = 1;
			}
			// Level 1 goes straight to the instructions, and later levels show the continue menu
			// first.
			if(GameManager.startingLevel <= 1){
				GameManager.restart();
				showInstructions= true;
			}else if(GameManager.startingLevel > 1){
				showContinueMenu = true;
			}
		}
	}
}
