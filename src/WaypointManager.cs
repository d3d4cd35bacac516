/*
 * Keeps static lists of every Waypoint and of return points, filled as each waypoint wakes. Start
 * prunes entries destroyed with a previous scene, links siblings, then hides the markers. Each
 * Update finds the waypoint nearest the tank on the x-z plane, highlights it, and sets every
 * waypoint's distanceToTarget to its distance from that waypoint, which the waypoints then compare
 * when choosing where to move.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class WaypointManager : MonoBehaviour
{
	public static WaypointManager instance;
	public static UnityScript.Lang.Array waypoints = new UnityScript.Lang.Array();
	public static UnityScript.Lang.Array returnPoints = new UnityScript.Lang.Array();
	public static Waypoint closestWaypoint;
	Waypoint newClosestWaypoint;
	public GameObject tank;
	Transform tankTransform;
	float dist;
	float lastDist = 0;
	
	/// <summary>
	/// Called from each Waypoint's Awake, so the static lists fill before Start runs initWaypoints.
	/// </summary>
	public static void  addArea ( Waypoint waypoint  ){
		waypoints.Push(waypoint);
		if(waypoint.isReturnPoint)
			returnPoints.Push(waypoint);
	}
	
	public static Waypoint getClosestReturnPoint(Waypoint waypoint){
		float dist = -1;
		Waypoint wp  = null;
		foreach(Waypoint returnPoint in returnPoints)
		{	
			float newDist = Vector3.Distance(returnPoint.transform.position, waypoint.transform.position);
			// The -1 sentinel accepts the first return point; with none, null is returned.
			if(newDist < dist || dist == -1){
				dist = newDist;
				wp = returnPoint;
			}
		}
		
		return wp;
	}
	
	public static void  initWaypoints (){
		// All waypoints gather siblings before any is initialised.
		foreach(Waypoint waypoint in waypoints)
		{	
			waypoint.gatherSiblings();
		}
		foreach(Waypoint waypoint in waypoints)
		{	
			waypoint.init();
		}
	}
	
	public Waypoint getNewWaypoint ( GameObject recognizer  ){
		lastDist = -1; //reset
		newClosestWaypoint = null;
		foreach(Waypoint waypoint in waypoints)
		{	
			dist = Vector3.Distance(waypoint.gameObject.transform.position, recognizer.transform.position);
			// Using <= lets a later waypoint win a tie.
			if(dist <= lastDist || lastDist == -1){
				lastDist = dist;
				newClosestWaypoint = waypoint;
			}
		}
		return newClosestWaypoint;
	}
	
	 
	public void  Awake (){
		instance = this;
	}

	public void  Start (){
		tankTransform = tank.transform;
		// The static lists outlive a level load: drop the waypoints destroyed with the last scene.
		for (int i = waypoints.length - 1; i >= 0; i--) if (!(Waypoint)waypoints[i]) waypoints.RemoveAt(i);
		for (int i = returnPoints.length - 1; i >= 0; i--) if (!(Waypoint)returnPoints[i]) returnPoints.RemoveAt(i);
		initWaypoints();
	}

	public void  Update (){
		// Without waypoints closestWaypoint would stay unset.
		if(waypoints.length == 0)
			return;
		lastDist = -1;//reset
		foreach(Waypoint waypoint in waypoints)
		{	
			this.dist = distManhattan(new Vector2(waypoint.transform.position.x,waypoint.transform.position.z), 
				new Vector2(tankTransform.position.x,tankTransform.position.z));
			waypoint.distanceToTarget = dist;
			if(dist <= lastDist || lastDist == -1){
				lastDist = dist;
				closestWaypoint = waypoint;
			}
		}
		revertMaterials();
		closestWaypoint.setInPath(true);
		// The second pass replaces distance to the tank with distance to the closest waypoint,
		// which itself gets 0.
		foreach(Waypoint waypoint in waypoints)
		{	
			dist = distManhattan(
				new Vector2(closestWaypoint.transform.position.x,closestWaypoint.transform.position.z), 
				new Vector2(waypoint.transform.position.x,waypoint.transform.position.z));
			waypoint.distanceToTarget = dist;
		}
	}
	

	/// <summary>
	/// Returns straight-line distance: (0,0) to (3,4) gives 5.
	/// </summary>
	private float distManhattan(Vector2 n1, Vector2 n2){
    	return Vector2.Distance(n1, n2);
	}
	
	public static void  revertMaterials (){
		foreach(Waypoint waypoint in waypoints)
		{	
			waypoint.setInPath(false);
		}
	}
}
