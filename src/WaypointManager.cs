using UnityEngine;
using System.Collections;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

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
		IEnumerator iterator = UnityRuntimeServices.GetEnumerator(returnPoints);
		while(iterator.MoveNext())
		{	
			Waypoint cachedRouteWaypoint = (Waypoint) RuntimeServices.Coerce(iterator.Current, typeof(Waypoint));
			float newDist = Vector3.Distance(cachedRouteWaypoint.transform.position, waypoint.transform.position);
			UnityRuntimeServices.Update(iterator, cachedRouteWaypoint);
			// A dist of -1 marks "none found yet"; with no return points this returns null.
			if(newDist < dist || dist == -1){
				dist = newDist;
				wp = cachedRouteWaypoint;
				UnityRuntimeServices.Update(iterator, cachedRouteWaypoint);
			}
		}
		
		return wp;
	}
	
	/// <summary>
	/// Every sibling list is built before waypoints are hidden by init.
	/// </summary>
	public static void  initWaypoints (){
		IEnumerator iterator = UnityRuntimeServices.GetEnumerator(waypoints);
		while(iterator.MoveNext())
		{	
			Waypoint cachedRouteWaypoint = (Waypoint) RuntimeServices.Coerce(iterator.Current, typeof(Waypoint));
			cachedRouteWaypoint.gatherSiblings();
			UnityRuntimeServices.Update(iterator, cachedRouteWaypoint);
		}
		IEnumerator iterator1 = UnityRuntimeServices.GetEnumerator(waypoints);
		while(iterator1.MoveNext())
		{	
			Waypoint cachedRouteWaypoint = (Waypoint) RuntimeServices.Coerce(iterator1.Current, typeof(Waypoint));
			cachedRouteWaypoint.init();
			UnityRuntimeServices.Update(iterator1, cachedRouteWaypoint);
		}
	}
	
	public Waypoint getNewWaypoint ( GameObject recognizer  ){
		lastDist = -1; //reset
		newClosestWaypoint = null;
		IEnumerator iterator = UnityRuntimeServices.GetEnumerator(waypoints);
		while(iterator.MoveNext())
		{	
			Waypoint cachedRouteWaypoint = (Waypoint) RuntimeServices.Coerce(iterator.Current, typeof(Waypoint));
			dist = Vector3.Distance(((Waypoint) ((Waypoint)cachedRouteWaypoint)).gameObject.transform.position, recognizer.transform.position);
			UnityRuntimeServices.Update(iterator, cachedRouteWaypoint);
			// The first waypoint is always taken; ties go to the later one; returns null when the
			// list is empty.
			if(dist <= lastDist || lastDist == -1){
				lastDist = dist;
				newClosestWaypoint = cachedRouteWaypoint;
				UnityRuntimeServices.Update(iterator, cachedRouteWaypoint);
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

	/// <summary>
	/// Each frame marks the waypoint nearest the tank as closest, then sets each distanceToTarget
	/// to its distance from that closest waypoint, which replaces the distance to the tank.
	/// </summary>
	public void  Update (){
		if(waypoints.length == 0)
			return;
		lastDist = -1;//reset
		IEnumerator iterator = UnityRuntimeServices.GetEnumerator(waypoints);
		while(iterator.MoveNext())
		{	
			Waypoint cachedRouteWaypoint = (Waypoint) RuntimeServices.Coerce(iterator.Current, typeof(Waypoint));
			// Distance is measured on the ground plane (x, z) only, ignoring height.
			this.dist = distManhattan(new Vector2(cachedRouteWaypoint.transform.position.x,cachedRouteWaypoint.transform.position.z), 
				new Vector2(tankTransform.position.x,tankTransform.position.z));
			UnityRuntimeServices.Update(iterator, cachedRouteWaypoint);
			cachedRouteWaypoint.distanceToTarget = dist;
			UnityRuntimeServices.Update(iterator, cachedRouteWaypoint);
			if(dist <= lastDist || lastDist == -1){
				lastDist = dist;
				closestWaypoint = cachedRouteWaypoint;
				UnityRuntimeServices.Update(iterator, cachedRouteWaypoint);
			}
		}
		revertMaterials();
		closestWaypoint.setInPath(true);
		IEnumerator iterator1 = UnityRuntimeServices.GetEnumerator(waypoints);
		while(iterator1.MoveNext())
		{	
			Waypoint cachedRouteWaypoint1 = (Waypoint) RuntimeServices.Coerce(iterator1.Current, typeof(Waypoint));
			dist = distManhattan(
				new Vector2(((Waypoint)closestWaypoint).transform.position.x,((Waypoint)closestWaypoint).transform.position.z), 
				new Vector2(((Waypoint) ((Waypoint)cachedRouteWaypoint1)).transform.position.x,((Waypoint) ((Waypoint)cachedRouteWaypoint1)).transform.position.z));
			UnityRuntimeServices.Update(iterator1, cachedRouteWaypoint1);
			cachedRouteWaypoint1.distanceToTarget = dist;
			UnityRuntimeServices.Update(iterator1, cachedRouteWaypoint1);
		}
	}
	

	/// <summary>
	/// Returns Euclidean distance despite its name.
	/// </summary>
	private float distManhattan(Vector2 n1, Vector2 n2){
    	return Vector2.Distance(n1, n2);
	}
	
	public static void  revertMaterials (){
		IEnumerator iterator = UnityRuntimeServices.GetEnumerator(waypoints);
		while(iterator.MoveNext())
		{	
			Waypoint cachedRouteWaypoint = (Waypoint) RuntimeServices.Coerce(iterator.Current, typeof(Waypoint));
			cachedRouteWaypoint.setInPath(false);
			UnityRuntimeServices.Update(iterator, cachedRouteWaypoint);
		}
	}
}
