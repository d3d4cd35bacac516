using UnityEngine;
[System.Serializable]
public class OpenMovieScript : MonoBehaviour {

	// Use this for initialization
	public void Start () {
		((MovieTexture)renderer.material.mainTexture).Play();
		
	}
	
	// Update is called once per frame
	public void Update () {
		// Pressing C skips the movie and fades back to the main menu.
		if(Input.GetKeyDown("c")){
			audio.Play();
			GameManager.gotoMainMenu();
		}
	}
}
