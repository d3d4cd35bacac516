/*
 * On PC builds, waits frame by frame until a movie requested through WWW is ready, then yields one
 * more frame.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class IntroScreen : MonoBehaviour
{
	public IEnumerator Start()
	{
	    if(GameManager.isPCBuild){
		WWW www = new WWW( "");
		var movie = www.movie;
		while(!movie.isReadyToPlay)
			yield return 1;
	    }
		
		yield return 1;
	}
}
