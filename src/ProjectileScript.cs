/*
 * Moves a shot along its local forward axis and drops a trail object at a fixed interval. It
 * removes itself after three seconds, or on hitting something on the side it targets.
 */
using UnityEngine;
using System;

[Serializable]
public class ProjectileScript : MonoBehaviour
{
	public double speed = 4.0f;

	public GameObject explosion;
	double selfDestruct;
	public GameObject hitObject;
	public GameObject arrow;
	public double arrowTime = 0.1f;
	double lastArrowTime;
	RaycastCollider raycaster;
	public bool shootAtTank = false;


	// Use this for initialization
	public void Start ()
	{
		selfDestruct = Time.time + 3;
		lastArrowTime = Time.time;
	}
	
	// Update is called once per frame
	public void  Update (){

		// Spawns at most one trail object per frame: with arrowTime 0.1, a frame at 0.12 s makes
		// one and restarts the timer.
		if(Time.time - lastArrowTime > arrowTime){
			GameObject g = ((GameObject)(UnityEngine.Object.Instantiate(arrow, transform.position, transform.rotation * Quaternion.Euler(0,0,-25))));
			g.layer = gameObject.layer;
			lastArrowTime = Time.time;

		}

		transform.Translate (Vector3.forward * (float)speed * Time.deltaTime);
		if (gameObject && Time.time > selfDestruct)
			UnityEngine.Object.Destroy(gameObject);
			
		
	}
	public void FixedUpdate(){
	}
	public void  OnCollisionEnter ( Collision collision  ){
		// With shootAtTank false, anything not tagged Player ends the shot; with it true, only the
		// Player does.
		if((!shootAtTank && collision.gameObject.tag != "Player") ||
				(shootAtTank && collision.gameObject.tag == "Player"))
		{
			// Children are detached first so they outlive the destroyed projectile.
			transform.DetachChildren ();
			UnityEngine.Object.Destroy (gameObject);
		}
	}
}
