/*
 * Stretches the scoreBoard texture over the whole screen on every GUI pass and calls
 * GameManager.gotoMainMenu twelve seconds after Start.
 */
using UnityEngine;
using System;

[System.Serializable]
public class EndGameTimeout : MonoBehaviour
{
    public Texture2D scoreBoard;

    public void Start()
    {
        this.Invoke("callEnd", 12);
    }

    public void OnGUI()
    {
        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height), this.scoreBoard);
    }

    public void callEnd()
    {
        GameManager.gotoMainMenu();
    }

}
