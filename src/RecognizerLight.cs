/*
 * Each frame clears the object's rotation and pins its world height at -2.4, leaving only
 * horizontal movement.
 */
using System;
using UnityEngine;

[Serializable]
public class RecognizerLight : MonoBehaviour
{

	public RecognizerLight ()
	{
	}
	
	// Update is called once per frame
	public void Update () {

		this.transform.rotation=Quaternion.identity;
		Vector3 position=transform.position;
		position.y=2.4f*-1;
		transform.position=position;
	}
	public void Main () 
	{
	
	}
}
