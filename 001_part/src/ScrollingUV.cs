using UnityEngine;

public class ScrollingUV : MonoBehaviour {
	public Vector2 offsetPerSec = new Vector2(0.01f,0.01f);
	private Vector2 _offset = new Vector2(0,0);
	
	/// <summary>
	/// The offset grows by a fixed amount every frame, so scroll speed follows frame rate rather
	/// than seconds.
	/// </summary>
	public void Update () {
	_offset += offsetPerSec;
	// Writing to sharedMaterial scrolls every renderer that uses this material.
	renderer.sharedMaterial.SetTextureOffset ("_MainTex", _offset);
	}
}
