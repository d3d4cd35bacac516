using System;
using UnityEngine;

[Serializable]
public class ApplicationLevels
{
	public ApplicationLevels ()
	{
	}
	//KEEP THIS UP TO DATE WITH BUILD SETTINGS numbers
	public static int MAIN_MENU = 0;
	/// <summary>
	/// Build-settings scene indices, loaded by number, so reordering scenes breaks them.
	/// </summary>
	public static int END_LEVEL = 16;
	
	public void Main () 
	{

	}
}
