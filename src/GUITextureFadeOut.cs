/*
 * Stretches a GUI texture over the whole screen, then after four seconds lowers its alpha by 0.01
 * every frame to fade it out.
 */
using System;
using UnityEngine;

[Serializable]
public class GUITextureFadeOut : MonoBehaviour 
{
	private bool fading;

	public GUITextureFadeOut ()
	{
		fading=false;
	}
	
	public void Start() 
	{
		fading=false;
		transform.position = Vector3.zero;
		transform.localScale = Vector3.zero;
		guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
		Invoke("startfading", 4);
	}
	
	public void Update () {
		if (fading)
		{
			float newa=this.guiTexture.color.a - 0.01f;
			Color newcolor=this.guiTexture.color;
			newcolor.a = newa;
			this.guiTexture.color = newcolor;
		} 
	}
	
	public void startfading() {
		fading=true;
	}

	public void Main () 
	{
	
	}
}
