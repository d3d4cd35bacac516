/*
 * Draws the right-hand status panel on each GUI pass: background, separators, footer text, the
 * current player's sector, and a score-and-lives block for each player. The player not on turn is
 * dimmed. Positions are measured from ScreenInfo.viewWidth, so the panel sits to the right of the
 * game view.
 */
using UnityEngine;
[System.Serializable]
public class SidePanel : MonoBehaviour {
	 public Texture2D sideBarTexture;
	 public double textPadding = 10; 
	  public TankController tankController;
	  public Texture2D tankIcon;
	  public Texture2D seperators;
	  public float gWidth = 0;
	public GUIStyle labels;
	public GUIStyle bottomLabel;
	
	/// <summary>
	/// Vertical offsets of each player's block. drawPlayer1 and drawPlayer2 add these to fixed row
	/// positions.
	/// </summary>
	public double player1top = 15;
	public double player2top = 90;
	public Texture2D instructionsTexture;
	
	 public void OnGUI(){
			GUI.depth = 2000;
			GUI.contentColor = new Color(0,0.09f,1,1f);
			GUI.DrawTexture(new Rect(ScreenInfo.viewWidth,0,ScreenInfo.sideWidth,ScreenInfo.height), sideBarTexture,ScaleMode.StretchToFill,true,0.2f);
			GUI.DrawTexture(new Rect(ScreenInfo.viewWidth - 2, 0, ScreenInfo.sideWidth + 4, seperators.height),seperators);
		// The footer sits height/768*31 above the bottom, which is 31 pixels on a 768-pixel-high
		// screen.
		GUI.Label(new Rect(ScreenInfo.viewWidth + 13, ScreenInfo.height - ScreenInfo.height/768 * 31,ScreenInfo.sideWidth - 10,30),"C 1982 ENCOM",bottomLabel);
			
			GUI.contentColor = new Color(1,1,1,1f);
			
			// Shows the level of whichever player currentPlayer selects.
			GUI.Label(new Rect(ScreenInfo.viewWidth + 13, 450,ScreenInfo.sideWidth - 10,30),(GameManager.currentPlayer == 1)? "Sector "+GameManager.playerOneLevel: "Sector "+GameManager.playerTwoLevel,bottomLabel);
			
			// GUI.color stays in effect until changed, so each block's alpha is set just before it
			// is drawn. Opacity is restored afterwards for the instructions image.
			if(GameManager.currentPlayer == 1){
				            GUI.color = new Color(1,1,1,1);
			}else{
				            GUI.color = new Color(1,1,1,0.3f);
			}
           drawPlayer1();
			if(GameManager.currentPlayer == 2){
				            GUI.color = new Color(1,1,1,1);
			}else{
				            GUI.color = new Color(1,1,1,0.3f);
			}
 drawPlayer2();
            GUI.color = new Color(1,1,1,1);
			GUI.DrawTexture(new Rect(ScreenInfo.viewWidth + 7, ScreenInfo.height - 85,ScreenInfo.sideWidth - 35,35),instructionsTexture,ScaleMode.StretchToFill,true,0.7f);
			
		}	
	
	public void Start () {
		
	}
	
	public void drawPlayer1(){
		
		
		GUI.DrawTexture(new Rect(ScreenInfo.viewWidth + 135, (float)(25 + player1top),45,38),tankIcon,ScaleMode.StretchToFill,true);        
		GUI.Label(new Rect((float)(ScreenInfo.viewWidth + textPadding),(float)(10 + player1top),150,20),"Player 1",labels);
		
		// The score is zero-padded to seven digits, so 1250 shows as 0001250, and lives show as x
		// followed by the count.
		GUI.Label(new Rect((float)(ScreenInfo.viewWidth + textPadding),(float)(35 + player1top),100,20),GameManager.playerOneScore.ToString("0000000"),labels);
		GUI.Label(new Rect((float)(ScreenInfo.viewWidth + textPadding + 165),(float)(35 + player1top),50,20),"x" +GameManager.playerOneLives,labels);
		
		
	}
	
	public void drawPlayer2(){
		
		
		GUI.DrawTexture(new Rect(ScreenInfo.viewWidth + 135, (float)(25 + player2top),45,38),tankIcon,ScaleMode.StretchToFill,true);        
		GUI.Label(new Rect((float)(ScreenInfo.viewWidth + textPadding),(float)(10 + player2top),150,20),"Player 2",labels);
		GUI.Label(new Rect((float)(ScreenInfo.viewWidth + textPadding),(float)(35 + player2top),100,20),GameManager.playerTwoScore.ToString("0000000"),labels);
		GUI.Label(new Rect((float)(ScreenInfo.viewWidth + textPadding + 165),(float)(35 + player2top),50,20),"x" +GameManager.playerTwoLives,labels);
		
		
		
		
	}
	
}
