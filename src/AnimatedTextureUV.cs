/*
 * Animates a sprite sheet by scaling the main texture to one grid tile and shifting its offset to
 * the tile picked from elapsed time.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimatedTextureUV : MonoBehaviour
{
    public int uvAnimationTileX = 4;
    public int uvAnimationTileY = 4;
    public float framesPerSecond = 10.0f;

    public void Update ()
    {
		int index = (int)(Time.time * framesPerSecond);
		index = index % (uvAnimationTileX * uvAnimationTileY);
		Vector2 size = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
		int uIndex = index % uvAnimationTileX;
		int vIndex = index / uvAnimationTileX;
		// Rows count from the top: a 4x4 grid at 10 fps gives index 13 at 1.3 s, so u 1, v 3,
		// offset (0.25, 0).
		Vector2 offset = new Vector2 (uIndex * size.x, (1.0f - size.y) - vIndex * size.y);
		renderer.material.SetTextureOffset ("_MainTex", offset);
		renderer.material.SetTextureScale ("_MainTex", size);
	}

	public void Main () 
	{
	
	}
}
