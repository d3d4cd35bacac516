/*
 * Shows a "GAME OVER" screen that fades in, after calling GameManager.stopAllAudioSources at
 * Start. Seven seconds later it decides whether the game ends or play passes to the other player
 * through a level reload.
 */
using UnityEngine;
using System;

[System.Serializable]
public class GotoEndGameScript : MonoBehaviour
{

    public Texture2D bgTexture;
    public GUIStyle label;
    private float myAlpha = 0.0f;
	GameObject endStatsPrefab;

    public void Start()
    {
        GameManager.stopAllAudioSources();
        this.myAlpha = 0;
        Invoke("endGame", 7.0f);
    }

    public void OnGUI()
    {
        // Alpha rises 0.01 per OnGUI call, which Unity can make several times a frame, and the
        // tint set here also applies to the labels.
        this.myAlpha += 0.01f;
        Color color = GUI.color;
        color.a = this.myAlpha;
        GUI.color = color;

        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), this.bgTexture);
        if (GameManager.multiplayer)
            GUI.Label(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 50, 300, 40), "Player " + GameManager.currentPlayer, label);
        
        
        GUI.Label(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 20, 300, 40), "GAME OVER", label);
    }
   
   public void showStats()
   {
   	var lmanager = GameObject.Find("LevelManager");
   	LevelManager lm = ((LevelManager)lmanager.GetComponent(typeof(LevelManager)));
   	UnityEngine.Object.Instantiate(lm.endStatsPrefab, new Vector3(0,0,0), Quaternion.identity);
   }

    public void endGame()
    {
        // On player one's turn in multiplayer, play goes to player two unless player two has no
        // lives and is below numberOfLevels; single player always ends.
        if (GameManager.currentPlayer == 1)
        {
            if (GameManager.multiplayer)
            {
                if (GameManager.playerTwoLives == 0 && GameManager.playerTwoLevel < GameManager.numberOfLevels)
                {
                    GameManager.gotoEndGame();
                    return;
                }

                UnityEngine.Debug.Log("Should be switching to player two and reloading");
                GameManager.currentPlayer = 2;
                GameManager.reloadLevel();
                return;
            }
            GameManager.gotoEndGame();
        }
        else
        {
            // On player two's turn the game ends only if player one has no lives and is below
            // numberOfLevels; otherwise player one plays again.
            if (GameManager.playerOneLives == 0 && GameManager.playerOneLevel < GameManager.numberOfLevels)
            {
                GameManager.gotoEndGame();
            }

            else
            {
                GameManager.currentPlayer = 1;
                GameManager.reloadLevel();
            }
        }
    }

}
