using UnityEngine;

public class ScrollingUV : MonoBehaviour {
	public Vector2 offsetPerSec = new Vector2(0.01f,0.01f);
	private Vector2 _offset = new Vector2(0,0);
	
	/// <summary>
	/// The offset grows by offsetPerSec every second, whatever the frame rate.
	/// </summary>
	public void Update () {
	_offset += offsetPerSec * Time.deltaTime;
	// Writing to sharedMaterial scrolls every renderer that uses this material.
	renderer.sharedMaterial.SetTextureOffset ("_MainTex", _offset);
	}
}
