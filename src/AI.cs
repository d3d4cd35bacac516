using System;
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(CharacterController))]
[Serializable]
public class AI : MonoBehaviour 
{
	//Enemy variables
	public float speed = 3.0f;
	public float rotationSpeed = 5.0f;
	public float shootRange = 20.0f;
	public float attackRange = 50.0f;
	public float shootAngle = 4.0f;
	public float dontComeCloserRange = 20.0f;
	public float delayShootTime = 0.45f;
	private float pickNextWaypointDistance = 0;
	public int maxstop = 3;
	public Transform target;

	public string command = "Attack";
	private float lastShot = 10.0f * -1;
	
	private Vector3 waypointPosition ;
	
	public bool cst = false;
	
	//Patrol
	public Vector3[] points;
	public int curpoint = 0;
	
	private float move_margin = 3.5f;

	private int teamcount = 2;
	public int team=1;

	public bool[] friends;
	public LayerMask mask;

	/// <summary>
	/// friends[i] is true for team i+1, which is our own tag. A tag matching no team leaves team
	/// unchanged and every entry false.
	/// </summary>
	public IEnumerator Start ()  //initializes all team tags and waypoints
	{
		UnityScript.Lang.Array temp = new UnityScript.Lang.Array();
		for (int i = 1; i <= teamcount; ++i)
			if (tag == "Team" + i) {
				team = i;
				temp.Add(true);
			}
			else
				temp.Add(false);
		friends = (bool[])temp.ToBuiltin(typeof(bool));
		
		waypointPosition = transform.position;
		command = "Stay";
		StartCoroutine(Patrol());
		// Re-picks the waypoint and looks for a target every 0.4 s for the unit's whole life;
		// a walk order ignores targets.
		while(true) //loop never to exit
		{
			FindPoint(curpoint);
			cst = command != "Walk" && CanSeeTarget();
			yield return new WaitForSeconds(0.4f);
		}
	}

	public void Update()
	{
		Debug.DrawLine(transform.position, waypointPosition, Color.blue);
	}

	/// <summary>
	/// Scans from the last point down to just after cpoint and takes the first with a clear line,
	/// which is the furthest. If none is clear, waypointPosition keeps its previous value.
	/// </summary>
	public void FindPoint(int cpoint) //finds the furthest visible waypoint after the current one
	{
		curpoint = cpoint;
		if(points.Length==0)
			waypointPosition = transform.position ;
		else if(points.Length==1)
			waypointPosition = points[0] ;
		else
		{
		// Stops before curpoint, so the unit only advances along the list.
		for(int i=points.Length-1 ; i>curpoint;i--)
			{
				if(!Physics.Linecast(transform.position, points[i], mask))
				{
					curpoint = i;
					waypointPosition = points[i] ;
					break;
				}	
			}
		}
	}

	public IEnumerator Patrol() {
		
		while(true)
		{
			// A seen target is attacked until AttackPlayer gives up, then the patrol goes on. An
			// attack order holds the unit, since arriving at its point would reset the command.
			if (cst)
				yield return StartCoroutine(AttackPlayer());
			else if (command != "Atack")
				MoveTowards(waypointPosition);
			yield return null;
		}
	}

	public bool CanSeeTarget () {	//will pick the closest visible target from the other teams
		GameObject[] targets;
		RaycastHit hit;

		bool found = false;
		bool can = true;

		ArrayList distancespot = new ArrayList();
		ArrayList targetspot = new ArrayList();
		float distance = 100;

	if (command == "Atack")
	{
		// With the target gone, switches command and re-runs the search branch once.
		if (! target) {			//if no target, look for a new one
				found = false;
				can = false;
				command = "AtackWalk";
				return this.CanSeeTarget();
			}
			// can guards the linecast below, so an out-of-range target is never confirmed.
			if (can && Vector3.Distance(transform.position, target.position) > attackRange) { //if not within attack range, go back to walking
				found = false;
				can = false;
				return false;
			}
			if (can && Physics.Linecast(transform.position, target.position, out hit)) { 
				if (hit.transform == target) { 
					found = true;
					return found;
				}
			}
		}
		else {		//if the player is not on our team, attack
			// Only teams that are not ours are scanned, and every visible member in range becomes
			// a candidate.
			for (int i = 0; i < friends.Length; i++) {
				if (friends[i] == false) 
				{  				
					can = true;
					targets = GameObject.FindGameObjectsWithTag("Team" + (i + 1));
					for (int j = 0; j < targets.Length; j++) {	//will loop through every other team to find the closest target, not just our own
						can = true;
						distance = Vector3.Distance(transform.position, targets[j].transform.position);
						if (distance > attackRange) {
						found = false;
							can = false;
						}
						// A hit counts only if the first collider struck is the candidate itself,
						// so cover blocks it.
						if (Physics.Linecast(transform.position, targets[j].transform.position, out hit)) {
							if (can && hit.transform.gameObject == targets[j]) {
								distancespot.Add(distance);
								targetspot.Add(targets[j].transform);
								found = true;
							}
						}
					}
				}
			}
		}
		// Takes the nearest candidate. Command changes only when at least one was found.
		float distanceMin = Mathf.Infinity;
		for (int i=0; i<distancespot.Count; i++){
			if((float)distancespot[i]<distanceMin){		//find the minimum distance
				distanceMin = (float)distancespot[i];
				target = (Transform)targetspot[i];	//new target is closest player
				command = "Atack";
			}
		}
		return found;
	}


	
	public IEnumerator Shoot(Transform target) { 
		animation.CrossFade("shoot", 0.3f);
		yield return new WaitForSeconds(delayShootTime);
		BroadcastMessage("Fire_wp1", target); 
		// Waits out the rest of the clip, so a following shot cannot start mid-animation.
		yield return new WaitForSeconds(animation["shoot"].length - delayShootTime);
	}


	public IEnumerator AttackPlayer () {
		Vector3 position;
		float distance;
		Vector3 forward;
		Vector3 targetDir;
		float angle;

		if (!target)
			yield break;
		position = target.position;
		// Exits when the target dies, goes beyond three times shootRange, or is lost after the
		// search.
		while (command != "Walk") {
			if (cst) {
				if (target == null)	 //end the coroutine, player dead
					yield break;
				distance = Vector3.Distance(transform.position, target.position);
				// Gives up pursuit beyond three times shootRange. With the default of 20, that is
				// 60.
				if (distance > shootRange * 3) //follow player for a certain distance and attack
					yield break;

				position = target.position;
				// Closes in until within shootRange, then only turns to face.
				if (distance > shootRange)            
					MoveTowards(position);
				else
					RotateTowards(position);

				forward = transform.TransformDirection(Vector3.forward);
				targetDir = position - transform.position;
				// Flattened, so height differences do not affect the firing angle.
				targetDir.y = 0;
				angle = Vector3.Angle(targetDir, forward);

				if (distance < shootRange && angle < shootAngle)
					yield return StartCoroutine(Shoot(target));
			}
			else {
				// Searches the last seen position while cst is false, for up to 3 s.
				yield return StartCoroutine("SearchPlayer", position);	//search the last known position
				if (!cst)
					yield break;
			}
			yield return null;
		}
	}

	
	public IEnumerator SearchPlayer (Vector3 position) {
		if (!target)
			yield break;
		// Three seconds of searching. It ends early once cst becomes true.
		float timer = 3.0f;
		while (timer > 0) {
			MoveTowards(position);
			if(cst==true)
				yield break;
			timer-=Time.deltaTime;
			yield return null;
		}
		yield break;
	}

	public void RotateTowards (Vector3 position) {
		SendMessage("SetSpeed",0.0f);

		Vector3 direction = position - transform.position;
		direction.y = 0;			//dont rotate on y axis
		// Below 0.1, LookRotation would get a near-zero vector, so no turn is applied.
		if (direction.magnitude < 0.1)
		{
			return;
		}
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
		transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
	}
	
	public void MoveTowards (Vector3 position) {
		Vector3 direction = position - transform.position;
		direction.y = 0;
		// Counts as arrived within 0.5 units and sets the command to "Stay".
		if (direction.magnitude<0.5f)
		{
			SendMessage("SetSpeed", 0.0f);
			command="Stay";
			return;
		}
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
		transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
		
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		// Scales speed by facing. The unit stops while facing away and reaches full speed when
		// aligned.
		float speedModifier = Vector3.Dot(forward, direction.normalized);
		speedModifier = Mathf.Clamp01(speedModifier);
		
		direction = forward * speed * speedModifier;
		
		((CharacterController)GetComponent(typeof(CharacterController))).SimpleMove(direction);
		SendMessage("SetSpeed", speed * speedModifier, SendMessageOptions.DontRequireReceiver);
	}

	public void Main () 
	{
	
	}
}
