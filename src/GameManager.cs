/*
 * Keeps match state for one or two players in static fields and moves play between levels. A level
 * change takes two steps. A request method stores a command in nextCommand and starts fadeScript's
 * fade-out, then handleFadeOutComplete reads that command and loads a scene, so nextCommand must
 * be set before the fade. Kills arrive through registerDestroy, which counts them for the current
 * player and marks the level complete once they reach currentLevelManager's enemy total. In
 * multiplayer, turns pass after a level ends or a life is lost, but only to a player still
 * playable.
 */
using UnityEngine;
using UnityScript.Lang;
[System.Serializable]
public class Commands {
	
	
	/// <summary>
	/// These strings are compared with nextCommand by string equality in handleFadeOutComplete.
	/// </summary>
	public static string NEXT_LEVEL = "nextLevel";
	public static string NEXT_PLAYER = "nextPlayer";
	public static string RESTART = "restart";
	public static string MAIN_MENU = "mainMenu";
	public static string INTRO_MOVIE = "intro";
	public static string RELOAD_LEVEL = "reload";
	public static string END_LEVEL = "endLevel";
}

[System.Serializable]
	public class GameManager : MonoBehaviour {
		
		/// <summary>
		/// The counters are doubles, and level values are cast to int when used as scene indexes.
		/// </summary>
		public  static double playerOneScore =0;
		public  static double playerTwoScore =0;
		
		public  static double playerOneLives = 0;
		public  static double playerTwoLives = 0;
		
		public  static double playerOneLevel = 0;
		public  static double playerTwoLevel = 0;
		
		public static double playerOneDestroyCount = 0;
		public static double playerTwoDestroyCount = 0;
		
		public static double playerOneMDUDestroyCount = 0;
		public static double playerTwoMDUDestroyCount = 0;
		
		public static double playerOneTurretDestroyCount = 0;
		public static double playerTwoTurretDestroyCount = 0;
		
		/// <summary>
		/// Every level-change method calls fadeOut on this, so it must be assigned before any of
		/// them runs.
		/// </summary>
		public static FadeScript fadeScript;
		/// <summary>
		/// Ids of enemies killed in the current level. MDU and recognizer ids share the Recs list.
		/// </summary>
		public static Array playerOneDestroyedTurs = new Array();
		public static Array playerOneDestroyedRecs = new Array();
		public static Array playerTwoDestroyedTurs = new Array();
		public static Array playerTwoDestroyedRecs = new Array();
		
		/// <summary>
		/// Only the value 1 selects player one; any other value selects player two's fields in the
		/// branches below.
		/// </summary>
		public static double currentPlayer = 1;
		public static bool multiplayer = false;
		
		
		public static LevelManager currentLevelManager;
		
		public static string nextCommand = string.Empty;
		public static string fadeOutput = string.Empty;
		
		/// <summary>
		/// Highest level number. A player whose level passes it stops being playable.
		/// </summary>
		public static int numberOfLevels = 15;
		
		public static int startingLevel = 1;
		
		public static bool isPCBuild = false;
		
		public static void gotoNextLevel(){
			nextCommand = Commands.NEXT_LEVEL;
			Debug.Log("GOTO NEXT LEVEL The current player is: "+currentPlayer);
			// Only the finishing player's per-level counters are cleared, then the turn passes if
			// the other player is playable. In single player playerTwoLives is 0, so the turn
			// stays with player one.
			if(currentPlayer == 1){
				GameManager.playerOneDestroyCount = 0;
				GameManager.playerOneMDUDestroyCount = 0;
				GameManager.playerOneTurretDestroyCount = 0;
				GameManager.playerOneDestroyedRecs = new Array();
				GameManager.playerOneDestroyedTurs = new Array();
				playerOneLevel++;
				if(playerTwoPlayable()){
					currentPlayer = 2;
				}
			}else{
				GameManager.playerTwoDestroyCount = 0;
				GameManager.playerTwoMDUDestroyCount = 0;
				GameManager.playerTwoTurretDestroyCount = 0;
				GameManager.playerTwoDestroyedRecs = new Array();
				GameManager.playerTwoDestroyedTurs = new Array();
				playerTwoLevel++;
				if(playerOnePlayable()){
					currentPlayer = 1;
				}
			}
			Debug.Log("The current player will be: "+currentPlayer);
			// This is checked after the turn switch, so it tests the player about to play. With 15
			// levels, player one finishing level 15 reaches 16, and the command becomes END_LEVEL.
			if((currentPlayer == 1 && playerOneLevel > numberOfLevels)  
					|| (currentPlayer == 2 && playerTwoLevel > numberOfLevels)){
				nextCommand = Commands.END_LEVEL;
			}
			
			//if end of level end game else change level
			GameManager.fadeScript.fadeOut(nextCommand == Commands.NEXT_LEVEL);
			 LevelStats.reset();
		}
		
		/// <summary>
		/// MainMenu calls restart before this, so only player one's level is set here.
		/// </summary>
		public static void playFirstLevel(){
			playerOneLevel = startingLevel;
			GameManager.nextCommand = Commands.NEXT_LEVEL;
			GameManager.fadeScript.fadeOut(true);
		}
		public static void gotoMainMenu(){
			nextCommand = Commands.MAIN_MENU;
			GameManager.fadeScript.fadeOut(false);
		}
		
		public static void showIntro(){
			nextCommand = Commands.MAIN_MENU;
			GameManager.fadeScript.fadeOut(false);
		}
		
		public static void reloadLevel(){
			Debug.Log("RELOAD CURRENT LEVEL");
			nextCommand = Commands.RELOAD_LEVEL;
			GameManager.fadeScript.fadeOut(true);
		}
		
		public static void gotoEndGame(){
			nextCommand  = Commands.END_LEVEL;
			GameManager.fadeScript.fadeOut(false);
		}
		/// <summary>
		/// Runs the step stored by the last request. NEXT_PLAYER, an empty string or any unknown
		/// command loads nothing.
		/// </summary>
		public static void handleFadeOutComplete(){
			
			string command = GameManager.nextCommand;
			if(command == Commands.NEXT_LEVEL){
				loadNextLevel();
			}else if(command == Commands.NEXT_PLAYER){
				return;
			}else if(command == Commands.MAIN_MENU){
				Application.LoadLevel(ApplicationLevels.MAIN_MENU);
			}else if(command == Commands.INTRO_MOVIE){
				Application.LoadLevel(ApplicationLevels.MAIN_MENU);
			}else if(command == Commands.RELOAD_LEVEL){
				reloadCurrentLevel();
			}else if(command == Commands.END_LEVEL){
				Application.LoadLevel(ApplicationLevels.END_LEVEL);
			}
			
		}
		
		private static void reloadCurrentLevel(){
			if(currentPlayer==1){
				// LoadLevel with an int loads by build index, so level n must be scene n in the
				// build order.
				Application.LoadLevel((int)playerOneLevel);
			}else{
				Application.LoadLevel((int)playerTwoLevel);
			}
		}
		
		private static void loadNextLevel(){
			// Stats are reset again right before the load, after gotoNextLevel's own reset.
			LevelStats.reset();
			if(currentPlayer==1){
				Application.LoadLevel((int)playerOneLevel);
			}else{
				Application.LoadLevel((int)playerTwoLevel);
			}
		}
		
		
		public static bool playerOnePlayable(){
			// A player past the last sector does not count as playable, so turns stop passing to
			// them.
			return playerOneLives > 0  && playerOneLevel <= GameManager.numberOfLevels;
		}
		public static bool playerTwoPlayable(){
			return playerTwoLives > 0  && playerTwoLevel <= GameManager.numberOfLevels;
		}
		
		public static void restart(){
			playerOneLives = 5;
			// Player two gets lives only in multiplayer, which keeps playerTwoPlayable false in
			// single player.
			playerTwoLives = (!multiplayer)? 0 : 5;

			playerOneScore = 0;
			playerTwoScore = 0;
			playerOneLevel = startingLevel;
			// Player two always starts at level 1, while player one starts at startingLevel.
			playerTwoLevel = 1;

			playerOneDestroyCount = 0;
			playerTwoDestroyCount = 0;
			playerOneMDUDestroyCount = 0;
			playerTwoMDUDestroyCount = 0;
			
			playerOneTurretDestroyCount = 0;
			playerTwoTurretDestroyCount = 0;
			
			playerOneDestroyedTurs = new Array();
			playerOneDestroyedRecs=  new Array();
			playerTwoDestroyedTurs = new Array();
			playerTwoDestroyedRecs =  new Array();
			
			currentPlayer = 1;
			LevelStats.reset();
		}
		
		
		/// <summary>
		/// Called from registerDestroy before any level advance, so playerOneLevel here is still
		/// the level just cleared.
		/// </summary>
		private static void handleLevelComplete(){
			currentLevelManager.showFinal();
			if(!multiplayer){
				DataManager.setScore((int)playerOneLevel,(int)playerOneScore);
			}
		}
		
		/// <summary>
		/// Stops each AudioSource returned by FindObjectsOfType, which covers active objects only.
		/// </summary>
		public static void stopAllAudioSources(){
			foreach (AudioSource a in GameObject.FindObjectsOfType(typeof(AudioSource))){
				a.Stop();
			}
		}
		
		/// <summary>
		/// Counts a kill for the current player by type. An unmatched type is still counted by
		/// LevelStats but adds nothing toward completion.
		/// </summary>
		public static void registerDestroy(string detType, int id){
			LevelStats.registerKill();
			if(currentPlayer == 1){
				
				if(detType == EnemyTypes.TURRET){
					GameManager.playerOneTurretDestroyCount++;
					GameManager.playerOneDestroyedTurs.push(id);
				}else if(detType == EnemyTypes.MDU){
					GameManager.playerOneMDUDestroyCount++;
					GameManager.playerOneDestroyedRecs.push(id);
				}else if(detType == EnemyTypes.RECOGNIZER){
					GameManager.playerOneDestroyCount++;
					GameManager.playerOneDestroyedRecs.push(id);
				}
				// Completion compares total kills with the level's total enemies. With 3
				// recognizers, 2 turrets and 1 MDU, the sixth kill sets levelComplete.
				if((GameManager.playerOneDestroyCount + GameManager.playerOneTurretDestroyCount+ GameManager.playerOneMDUDestroyCount)  >= (currentLevelManager.recognizerCount + currentLevelManager.turretCount + currentLevelManager.mduCount)
					){
					LevelManager.levelComplete = true;
					handleLevelComplete();
				}
			}else{
				
				if(detType == EnemyTypes.TURRET){
					GameManager.playerTwoTurretDestroyCount++;
					GameManager.playerTwoDestroyedTurs.push(id);
				}else if(detType == EnemyTypes.MDU){
					GameManager.playerTwoMDUDestroyCount++;
					GameManager.playerTwoDestroyedRecs.push(id);
				}else if(detType == EnemyTypes.RECOGNIZER){
					GameManager.playerTwoDestroyCount++;
					GameManager.playerTwoDestroyedRecs.push(id);
				}
				if((GameManager.playerTwoDestroyCount + GameManager.playerTwoTurretDestroyCount+ GameManager.playerTwoMDUDestroyCount)  >= (currentLevelManager.recognizerCount + currentLevelManager.turretCount + currentLevelManager.mduCount)
					){
					LevelManager.levelComplete = true;
					handleLevelComplete();
				}
			}
			
			
			
			
			
		}
		
		/// <summary>
		/// currentPlayer chooses the player here the same way it does in getCurrentScore and
		/// addScore.
		/// </summary>
		public static double getCurrentLevel(){
			if(currentPlayer == 1){
				return playerOneLevel;
			}else{
				return playerTwoLevel;
			}
		}
		
		public static double getCurrentScore(){
			if(currentPlayer == 1){
				return playerOneScore;
			}else{
				return playerTwoScore;
			}
		}
		
		public static void addScore(double amt){
			if(currentPlayer == 1)playerOneScore+=amt;
			else playerTwoScore+=amt;
			
			
		}
		/// <summary>
		/// Returns true only when the level equals numberOfLevels exactly. Any player number other
		/// than 1 or 2 gives false.
		/// </summary>
		public static bool isEndGame(int player){
			bool endGame = false;
			if(player ==1){
				if(playerOneLevel == GameManager.numberOfLevels){
					endGame  =true;
				}else{
					endGame = false;
				}
			}else if(player == 2){
				if(playerTwoLevel == GameManager.numberOfLevels){
					endGame = true;
				}else{
					endGame = false;
				}
			}
			
			return endGame;
		}
		
		/// <summary>
		/// In single player the level reloads until lives reach 0, then the end animation plays. In
		/// multiplayer a death passes the turn to the other player if they are playable, and then
		/// the level reloads.
		/// </summary>
		public static void handleDeath(double deathType){
			if(!multiplayer){
				playerOneLives--;
				if(playerOneLives == 0){
					currentLevelManager.showEndAnimation(deathType);
				}else{
					currentLevelManager.StartCoroutine_Auto(currentLevelManager.reloadLevel(deathType));
				}
			}else{
				if(currentPlayer == 1){
					playerOneLives--;
					if(playerOneLives == 0){
						Debug.Log("handle Player 1 end");
						currentLevelManager.showEndAnimation(deathType);
						return;
					}else{
						if(playerTwoPlayable())currentPlayer = 2;							
					}
				}else{
					playerTwoLives--;
					if(playerTwoLives == 0){
						Debug.Log("palyer 2 end");
						
						  currentLevelManager.showEndAnimation(deathType);
						 	return;
						}else{
							if(playerOnePlayable())currentPlayer = 1;
								
								
						}
					}
					// Reached only in multiplayer when the dying player still has lives, so the
					// turn may already have switched before this reload starts.
					currentLevelManager.StartCoroutine_Auto(currentLevelManager.reloadLevel(deathType));
				}
			}
	public static void backToMain(){
		
		Application.LoadLevel(ApplicationLevels.MAIN_MENU);
	}
		
	}
