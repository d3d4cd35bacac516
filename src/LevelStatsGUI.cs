/*
 * Draws the end-of-level stats screen inside a 4:3 area centred on the screen. Start captures
 * score, shots, kills and hit ratio as strings and begins lowering the volume. Update fades in the
 * backdrop, then the text and inner panel, then pulses the panel, and OnGUI draws with those
 * alphas. One click after the fade-in either shows the game-complete image first or calls
 * GameManager.gotoEndGame or gotoNextLevel.
 */
using UnityEngine;
using System;

[System.Serializable]
public class LevelStatsGUI : MonoBehaviour
{
    public GUIStyle titleStyle;
    public GUIStyle labelStyle;
    public GUIStyle statStyle;
    /// <summary>
    /// Layout values are in a 768-high reference space, scaled in OnGUI by screen height over
    /// normalScreenHeight.
    /// </summary>
    public double lineHeight = 60.0f;
    public double statVPos = 220.0f;
    public double labelHPos = 140.0f;
    public double statHPos = 615.0f;
    public double normalScreenWidth = 1024.0f;
    public double normalScreenHeight = 768.0f;
    public Vector2 titlePos = new Vector2(130.0f, 176.0f);
    public int GUIDepth = -10000;
    public Texture2D innerBackgroundTexture;
    public double innerBackgroundAlpha = 0.0f;
    public Texture2D outerBackgroundTexture;
    public double outerBackgroundAlpha = 0.0f;
    public bool realTimeUpdate = false;
    public FadeScript fadeScript;
    public Texture2D gameCompleteScreen;
    string  _currentLevel;
    string  _currentPlayer;
    string  _titleString;
    string  _levelStatusString;
    string  _currentScore;
    string  _shotsFired;
    string  _recognizersDestroyed;
    string  _hitMissRatio;
    double _hScale;
    bool  _loadingNext = false;
    bool  _clicked = false;
    bool  _fadedIn = false;
    public bool  showGameCompleteScreen = false;
    UnityEngine.AudioListener _mainAudioListener;
    private double _textAlpha = 0.0f;
    private  double _fadeElapsedTime = 0.0f;

    public void OnMouseDown()
    {
        // Clicks count only once the fade-in is done, and _clicked stops a second click from
        // navigating again.
        if (this._fadedIn && this._clicked == false)
        {
            // When GameManager.isEndGame holds for the current player, the first click only
            // switches to the game-complete image; the next click runs the checks below.
            if (this.showGameCompleteScreen == false && GameManager.isEndGame((int)GameManager.currentPlayer))
            {
                this.showGameCompleteScreen = true;
                return;
            }
            // Multiplayer ends when both players are out of lives or neither can play on; a player
            // still to play the last sector keeps a turn. Single player ends when player one is out
            // of lives or has finished.
            bool endGame = false;
            if (GameManager.multiplayer)
            {
                if (GameManager.playerOneLives == 0 && GameManager.playerTwoLives == 0) endGame = true;
                if (!GameManager.playerOnePlayable() && !GameManager.playerTwoPlayable()) endGame = true;
            }
            else if (GameManager.playerOneLives == 0 || GameManager.isEndGame(1)) endGame = true;

            if (endGame == true)
            {
                Debug.Log("ending game???");
                GameManager.gotoEndGame();
            }
            else
            {
                Debug.Log("not ending game???");
                GameManager.gotoNextLevel();
            }
            // Depth 0 puts this GUI behind anything at a lower depth, such as the fade overlay at
            // -10000.
            this.GUIDepth = 0;
            this._clicked = true;
        }
    }

    public void Start()
    {
        this.innerBackgroundAlpha = 0.0f;
        this.outerBackgroundAlpha = 0.0f;
        this.updateStats();
        this._mainAudioListener = ((AudioListener)Camera.main.GetComponent(typeof(AudioListener)));
        // Volume drops 0.1 at 2.0, 2.2 … 3.8 s, so from full it reaches 0 after ten steps.
        this.InvokeRepeating("fadeSoundDown", 2, 0.2f);
    }

    public void fadeSoundDown()
    {
        if (UnityEngine.AudioListener.volume > 0.0f)
            UnityEngine.AudioListener.volume -= 0.1f;
    }

    public void Update()
    {
        if (!this.showGameCompleteScreen)
        {
            // The outer backdrop comes first and takes about 100 frames at 0.01 each to become
            // opaque.
            if (this.outerBackgroundAlpha < 1.0f)
                this.outerBackgroundAlpha += 0.01f;
            else if (this._textAlpha < 1.0f)
            {
                this._textAlpha += 0.01f;
                this.innerBackgroundAlpha += 0.01f;
                // This is restamped on every frame of the text fade. So when the pulse starts, the
                // cosine begins near 1 and the panel cycles from full, once per π seconds.
                this._fadeElapsedTime = Time.time;

            }
            else
            {
                this._fadedIn = true;
                this.innerBackgroundAlpha = Mathf.Abs(Mathf.Cos((float)(Time.time - _fadeElapsedTime)));
            }

        }
        else if (this.outerBackgroundAlpha > 0)
        {
            // Once the game-complete image is requested, all three alphas fall 0.01 per frame
            // until the outer one reaches 0; the image is drawn with innerBackgroundAlpha.
            this.outerBackgroundAlpha -= 0.01f;
            this.innerBackgroundAlpha -= 0.01f;
            this._textAlpha -= 0.01f;
        }

    }

    public void updateStats()
    {
        this._currentPlayer = string.Empty + GameManager.currentPlayer;
        this._currentLevel = string.Empty + GameManager.getCurrentLevel();
        this._currentScore = string.Empty + GameManager.getCurrentScore();
        this._shotsFired = string.Empty + LevelStats.getShots();
        this._recognizersDestroyed = string.Empty + LevelStats.getKills();
        // The result is a rounded percentage: 3 hits from 4 shots gives 75, shown as "75%". A
        // negative result is clamped to 0.
        double hitMissRatio = Mathf.RoundToInt((float)(LevelStats.getHits() / LevelStats.getShots() * 100));
        if (hitMissRatio < 0) hitMissRatio = 0;
        this._hitMissRatio = string.Empty + hitMissRatio + "%";
        // Gives, for example, "Sector 3 of 10 completed". The suffix is "incomplete" when the
        // current player has no lives left, and a currentPlayer other than 1 or 2 gets no suffix.
        this._levelStatusString = "Sector " + _currentLevel + " of " + GameManager.numberOfLevels;
        if (GameManager.currentPlayer == 1)
        {
            if (GameManager.playerOneLives == 0)
                this._levelStatusString = this._levelStatusString + " incomplete";
            else
                this._levelStatusString = this._levelStatusString + " completed";
        }
        if (GameManager.currentPlayer == 2)
        {
            if (GameManager.playerTwoLives == 0)
                this._levelStatusString = this._levelStatusString + " incomplete";
            else
                this._levelStatusString = this._levelStatusString + " completed";
        }

    }

    public void OnGUI()
    {
        // Otherwise the strings stay as Start captured them.
        if (this.realTimeUpdate) this.updateStats();
        if (showGameCompleteScreen)
        {
            // Drawn first, so the backdrop and labels below paint over it.
            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height), this.gameCompleteScreen, UnityEngine.ScaleMode.StretchToFill, true, (float)innerBackgroundAlpha);

        }

        UnityEngine.GUI.depth = this.GUIDepth;
        // This uses integer arithmetic. At 1920x1080 the 4:3 area is 1440 wide with 240-pixel bars
        // on each side, and _hScale is 1080/768 = 1.40625.
        double gameScreenWidth = (Screen.height * 4) / 3;
        double blackLetterBoxWidth = (Screen.width / 2) - (gameScreenWidth / 2);
        this._hScale = UnityEngine.Screen.height / normalScreenHeight;
        // The bar width is divided by _hScale because the matrix below multiplies it back: 140 +
        // 240/1.40625 ≈ 310.7 units lands at 436.9 pixels, which is the bar plus 140 scaled.
        double hPos = this.labelHPos + (blackLetterBoxWidth / this._hScale);
        double hPosStat = this.statHPos + (blackLetterBoxWidth / this._hScale);
        double hPosTitle = this.titlePos.x + (blackLetterBoxWidth / this._hScale);
        UnityEngine.GUI.color = new UnityEngine.Color(0, 0, 0, (float)outerBackgroundAlpha);
        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height), this.outerBackgroundTexture);
        UnityEngine.GUI.color = new UnityEngine.Color(1, 1, 1, (float)innerBackgroundAlpha);
        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect((float)blackLetterBoxWidth, 0, (float)gameScreenWidth, UnityEngine.Screen.height), this.innerBackgroundTexture);

        UnityEngine.GUI.color = new UnityEngine.Color(1, 1, 1, (float)this._textAlpha);
        // A uniform scale by _hScale, so every label rect below is in reference units.
        UnityEngine.GUI.matrix = UnityEngine.Matrix4x4.Scale(new UnityEngine.Vector3((float)this._hScale, (float)this._hScale, 1));


        _titleString = "Player " + _currentPlayer;
        UnityEngine.GUI.Label(new UnityEngine.Rect((float)hPosTitle, titlePos.y - 60, 800, 50), _titleString, titleStyle);
        // Order matters here: the player title uses the colour left from the previous call, which
        // is red after the first pass, while the status line is drawn white.
        titleStyle.normal.textColor = new UnityEngine.Color(1, 1, 1, 1);
        UnityEngine.GUI.Label(new UnityEngine.Rect((float)hPosTitle, titlePos.y, 800, 50), _levelStatusString, titleStyle);
        titleStyle.normal.textColor = new UnityEngine.Color(1, 0, 0, 1);
        // Rows sit lineHeight apart starting at statVPos, so with the defaults they are at 220,
        // 280, 340 and 400.
        UnityEngine.GUI.Label(new UnityEngine.Rect((float)hPos, (float)this.statVPos, 300, 30), "Score", labelStyle);
        UnityEngine.GUI.Label(new UnityEngine.Rect((float)hPosStat, (float)this.statVPos, 300, 30), _currentScore, statStyle);
        UnityEngine.GUI.Label(new UnityEngine.Rect((float)hPos, (float)(this.statVPos + this.lineHeight * 1), 300, 30), "Shots Fired", labelStyle);
        UnityEngine.GUI.Label(new UnityEngine.Rect((float)hPosStat, (float)(this.statVPos + this.lineHeight * 1), 300, 30), _shotsFired, statStyle);
        UnityEngine.GUI.Label(new UnityEngine.Rect((float)hPos, (float)(this.statVPos + this.lineHeight * 2), 400, 30), "Enemies Destroyed", labelStyle);
        UnityEngine.GUI.Label(new UnityEngine.Rect((float)hPosStat, (float)(this.statVPos + this.lineHeight * 2), 400, 30), _recognizersDestroyed, statStyle);
        UnityEngine.GUI.Label(new UnityEngine.Rect((float)hPos, (float)(this.statVPos + this.lineHeight * 3), 300, 30), "Hit - Miss Ratio", labelStyle);
        UnityEngine.GUI.Label(new UnityEngine.Rect((float)hPosStat, (float)(this.statVPos + this.lineHeight * 3), 300, 30), _hitMissRatio, statStyle);
    }

}
