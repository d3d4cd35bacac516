using UnityEngine;

/// <summary>
/// Splits the screen into the game view on the left and the side panel on the right. The panel's
/// widest row (the lives label) ends 215 pixels in, so the panel is that wide.
/// </summary>
[System.Serializable]
public class ScreenInfo
{
	public static float sideWidth = 215;

	public static float viewWidth {
		get { return Screen.width - sideWidth; }
	}

	public static float height {
		get { return Screen.height; }
	}
}
