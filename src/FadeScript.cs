/*
 * Runs a full-screen fade whose alpha moves between 0 and 1 through repeated invokes, and
 * registers itself as GameManager.fadeScript. fadeIn lowers alpha in even steps and raises the
 * global AudioListener volume to match. fadeOut eases alpha toward 1, then sets
 * MouseLook.mouseEnabled false and calls GameManager.handleFadeOutComplete. A startAlpha of 1
 * starts a fade-in at once.
 */
using UnityEngine;
using System;

[System.Serializable]
public class FadeScript : MonoBehaviour
{
    double myAlpha = 0.0f;
    public double startAlpha = 1.0f;
    double targetAlpha = 0;
    public Texture fadeTexture;
    public double fadeOutRate = 0.02f;
    public GUIStyle labelStyle;
    public GUIStyle labelSmallStyle;
    AudioListener _mainAudioListener;
    bool showTxt = false;

    public void Start()
    {
        UnityEngine.Debug.Log(Camera.main);
        _mainAudioListener = ((AudioListener)Camera.main.GetComponent(typeof(AudioListener)));
        GameManager.fadeScript = this;
        this.myAlpha = this.startAlpha;
        if (this.myAlpha == 1)
            this.fadeIn();
    }

    public void OnGUI()
    {

        if (this.myAlpha > 0)
        {
            GUI.depth = -10000;
            GUI.color = new Color(1, 1, 1, (float)this.myAlpha);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), this.fadeTexture);

            if (showTxt)
            {
                GUI.BeginGroup(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 100, 300, 200));

                GUI.Label(new Rect(0, 0, 300, 100), "Player " + GameManager.currentPlayer, labelStyle);
                GUI.Label(new Rect(0, 100, 300, 100), "Sector "+ GameManager.getCurrentLevel(), labelSmallStyle);

                GUI.EndGroup();
            }

        }
    }

    public void fadeOut(bool showText)
    {
        this.showTxt = showText;
        // CancelInvoke stops any running tick, so a new fade replaces the old one instead of both
        // changing alpha together.
        CancelInvoke();
        this.InvokeRepeating("fadeOutTick", 0, 0.01f);
    }

    public void fadeIn()
    {
        this.CancelInvoke();
        this.InvokeRepeating("fadeInTick", 0, 0.01f);
    }

    public void fadeInTick()
    {
        // Steps of 0.02 take 50 ticks to go from 1 to 0, and the clamp below absorbs any rounding
        // past zero.
        this.myAlpha -= 0.02f;
        AudioListener.volume = (float)(1 - myAlpha);
        if (this.myAlpha <= 0)
        {
            this.myAlpha = 0;
            MouseLook.mouseEnabled = true;
            this.CancelInvoke();
        }
    }

    public void fadeOutTick()
    {
        // Each tick closes a fadeOutRate share of the remaining gap. At 0.02 from 0, alpha is 1 -
        // 0.98^n and passes 0.99 after about 228 ticks; it never reaches 1 this way, hence the
        // threshold.
        this.myAlpha += (1 - this.myAlpha) * fadeOutRate;

        if (this.myAlpha >= 0.99f)
        {
            this.myAlpha = 1;
            MouseLook.mouseEnabled = false;
            GameManager.handleFadeOutComplete();
            this.CancelInvoke();
        }
    }

}
