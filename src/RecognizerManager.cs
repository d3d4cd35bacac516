/*
 * Holds RecognizerScript objects added and removed through its methods and calls each one's
 * doUpdate once per frame; Awake publishes the component as the static instance.
 */
using System;
using UnityEngine;

[Serializable]
public class RecognizerManager : MonoBehaviour
{
	public static RecognizerManager instance;
	public UnityScript.Lang.Array recognizers;
	
	
	public RecognizerManager ()
	{
		this.recognizers = new UnityScript.Lang.Array();
	}
	
	public void Awake()
	{
		RecognizerManager.instance = this;
	}
	
	public void addRecognizer(RecognizerScript recognizer) {
		
		this.recognizers.Push(recognizer);
	}
	
	public void removeRecognizer(RecognizerScript recognizerDead)
	{
		int i = 0;
		// Only the first matching entry is removed; the break also stops the loop right after the
		// list changes.
		foreach(RecognizerScript recognizer in this.recognizers)
		{
			
			if(recognizerDead == recognizer)
			{
				this.recognizers.RemoveAt(i);
				break;
			}
			i++;
		}
	}
	
	public void Update () {
		
		//make sure there are some recognizers
		if(this.recognizers.length < 1)
			return;
		
		foreach(RecognizerScript recognizer in this.recognizers)
		{
			//Update the current recognizer
			recognizer.doUpdate();
		}
		
		
	}
	public void Main () 
	{
	
	}
}
