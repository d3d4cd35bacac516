/*
 * Restarts the renderer's movie texture from the beginning at Start and sets it to loop.
 */
using UnityEngine;
[System.Serializable]
public class MoviePlay : MonoBehaviour
{

	public void Start ()
	{
		(renderer.material.mainTexture as MovieTexture).Stop();
		(renderer.material.mainTexture as MovieTexture).Play();
		(renderer.material.mainTexture as MovieTexture).loop = true;
	}

}
