using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class Waypoint : MonoBehaviour
{
	//This script goes on a waypoint object...
	public float distanceToTarget = 0;
	public int siblingsCount = 0;
	public Texture2D blue, yellow;
	public bool debug = false;
	public bool isReturnPoint = false;
	UnityScript.Lang.Array siblings = new UnityScript.Lang.Array();
	public bool isClosestWaypoint;
	float dist;
	float lastDist = -1;
	Waypoint closestWaypoint;
	Vector3 pos;
	private bool hit = false;
	private RaycastHit rch;
	/// <summary>
	/// Layer 1 only; gatherSiblings inverts it so its casts hit every layer except 1.
	/// </summary>
	private int layerMask = 1 << 1;
	private int vectorLength = 10000;

	public void  Awake (){
		WaypointManager.addArea(this);
	}

	public void init(){
		if(!debug)
			gameObject.renderer.enabled = false;
	}
	
	public void  setInPath ( bool value  ){
		if(value)	
			renderer.material.SetTexture("_MainTex", blue);
		else
			renderer.material.SetTexture("_MainTex", yellow);
	}
	
	/// <summary>
	/// Picks the sibling nearest the target, but never farther than this waypoint is, and skips
	/// checkingWaypoint. With none, either a backtracking recognizer takes the sibling nearest its
	/// return point, if nearer to it than this waypoint is, or, unless this is the manager's closest
	/// waypoint, it starts backtracking toward the nearest return point.
	/// </summary>
	public Waypoint getNextWaypoint ( RecognizerScript recognizer, Waypoint checkingWaypoint, Waypoint masterWaypoint  ){
		//check the distance
		if(recognizer == null){
			return null;
		}
		closestWaypoint = null;//find the shortest distance first
		isClosestWaypoint = false;
		lastDist = distanceToTarget;
		foreach(Waypoint sibling in siblings)
		{	
			if(checkingWaypoint && checkingWaypoint == sibling){
				continue;
			}
			// The <= means that among equal distances the later sibling wins.
			if(sibling.distanceToTarget <= lastDist){	
				lastDist = sibling.distanceToTarget;
				closestWaypoint = sibling;
			}
		}
		
		
		Debug.Log("closest wayPoint null? " + (closestWaypoint == null));
		//no closest waypoint
		if(closestWaypoint == null){
			//backtracking
			if(recognizer.isBackTracking){
				lastDist = Vector3.Distance(transform.position, recognizer.tempWP.transform.position);
				foreach(Waypoint sibling in siblings)
				{	
					if(checkingWaypoint && checkingWaypoint == sibling){
						continue;
					}
					float tempDist = Vector3.Distance(sibling.transform.position, recognizer.tempWP.transform.position);
					Debug.Log("DIST LESS? " + tempDist + ", " + lastDist);
					if(tempDist < lastDist){
						lastDist = tempDist;
						closestWaypoint = sibling;
					}
				}
			} else {
				if(this != WaypointManager.closestWaypoint){
					Waypoint closestReturner = WaypointManager.getClosestReturnPoint(this);
					recognizer.isBackTracking = true;
					// Goes back to the sibling it came from for now; tempWP keeps the return point
					// to head for.
					closestWaypoint = checkingWaypoint;//temp sibling to go back on, recognizer will get another waypoint on next update
					recognizer.tempWP = closestReturner;
				}
			}
		}

		recognizer.lastWaypoint = this;
		return closestWaypoint;
	}

	public void gatherSiblings(){
		// Must run only once: a second call would flip the mask back to layer 1.
		layerMask = ~layerMask;
		// Casts 10000 units in the four directions 90 degrees apart; the first collider hit that
		// carries a Waypoint becomes a sibling. This leaves the waypoint's yaw at 270.
		for(int i = 0; i < 4; i++){
			Vector3 angles = transform.eulerAngles;
			angles.y = 90*(i);
			transform.eulerAngles = angles;
			pos = transform.TransformPoint(new Vector3(0, 0, vectorLength));
			hit = Physics.Linecast(transform.TransformPoint(new Vector3(0, 0, 0)), pos, out rch, layerMask);
			
			if (hit)
			{
				Waypoint w = rch.collider.gameObject.GetComponent("Waypoint") as Waypoint;
				if(w)
					siblings.Push(w);
			}
		}
		siblingsCount = siblings.length;
	}
}
