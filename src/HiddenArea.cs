/*
 * When the object named Tank leaves this trigger, the side it leaves on, read from the trigger's
 * local z axis, sets TankController.isHidden: true behind the trigger, false in front.
 */
using System;
using UnityEngine;

[Serializable]
public class HiddenArea : MonoBehaviour
{
	
	public HiddenArea ()
	{
	}
	
	public void OnTriggerEnter(Collider obj) {
	}
	
	public void OnTriggerExit(Collider obj) {
		if(obj.gameObject.name == "Tank")
		{
			//Tank is going in the correct way in the hallway
			if(this.transform.InverseTransformPoint(obj.gameObject.transform.position).z < 0)
			{
				Debug.Log("SOMEONE ENTERED HIDDEN ROOM: " + obj.gameObject.name );
				TankController.isHidden=true;
			}
			else
			{
				Debug.Log("SOMEONE EXITED THE HIDDEN ROOM: " + obj.gameObject.name );
				TankController.isHidden=false;
			}
		}
		
	}
		
	public void Main () 
	{
	
	}
}
