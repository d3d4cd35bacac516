/*
 * Sets up one enemy unit with no path planning or steering, and logs every frame whether it can
 * see the tank. Start finds the tank, turns off collisions with destroyers, turrets and the tank,
 * and stores two viewpoint children. Update logs the sight test built on those viewpoints.
 * Projectile hits add damage until the unit dies. Touching the tank's trigger grabs it and starts
 * timed Invoke calls that empty its gun, play the kill sound and end the round. The only force
 * applied to the body is the push back from a hit.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityScript.Lang;
using Object = UnityEngine.Object;

/// <summary>
/// Debug variant: logs sight every frame and shares the kill and grab logic. UpdatePath is empty,
/// so the path is never planned.
/// </summary>
[Serializable]
public class RecognizerTest : MonoBehaviour
{
	public static double START_SPEED = 100.15f;
	public static double SPEED_INCREASE = 20f;
	/// <summary>
	/// This is this class's own static copy. Start resets it to START_SPEED, while a kill raises
	/// RecognizerScript.speed instead.
	/// </summary>
	public static double speed = START_SPEED;
	public static string ASTAR = "astar";
	public static string CHASE = "chase";
	public static string DIRECTIONAL = "directional";
	
	
	public bool isDestroyer= false;
	
	public UnityEngine.GameObject target;
	
	private TankController tankController;
	
	private UnityScript.Lang.Array path;
	
	public float destroyerSpeed;
	
	public UnityEngine.GameObject deathModel;
	
	public string chaseMode = ASTAR;
	
	private UnityEngine.GameObject viewpoint;
	
	private UnityEngine.GameObject viewpoint2;
	
	public bool traceDebug= false;
	
	public AStar astarComponent;
	
	public int chaseCheckInterval= 2;
	
	public double rotationSpeed= 2d;
	
	private int lastChaseCheck= -1;
	
	public float chaseAddInterval= 0.25f;
	
	private float lastChaseAdd= 0f;
	
	private double targetY;
	
	private double currentY;
	
	private bool hasPlayer= false;
	
	private double damage= 0f;
	
	public UnityEngine.AudioClip recognizerHitSound;
	
	public UnityEngine.AudioClip recognizerKillSound;
	
	private float lastWaypointReached = Time.time;
	
	private UnityEngine.Transform thisTransform;
	
	public UnityEngine.AudioClip playerKillSound;
	
	public Waypoint lastWaypoint;
	
	public Waypoint currentWaypoint;
	
	public int uid= 0;
	
	private float testAngle;
	
	public bool isBackTracking = false;
	
	public Waypoint tempWP;
	
	private bool targetInView= false;
	
	public RecognizerTest()
	{
	   
	}
	
	public void Awake()
	{
	   
	}
	
	/// <summary>
	/// Same setup as RecognizerScript, but it never registers with RecognizerManager and schedules
	/// no path updates.
	/// </summary>
	public void Start()
	{
		rigidbody.inertiaTensor = new UnityEngine.Vector3(5f, 1f, 1f);
		target = UnityEngine.GameObject.Find("Tank");
		tankController = (TankController) (target.GetComponent("TankController"));
		astarComponent = (AStar) GetComponent("AStar");
		if (this.isDestroyer)
		{
			this.destroyerSpeed = tankController.speed * 0.75f;
		}
		else
		{
			speed = START_SPEED;
			UnityEngine.GameObject[] gos = GameObject.FindGameObjectsWithTag("Enemy");
			foreach (UnityEngine.GameObject go in gos)
			{
				if (go == this.gameObject)
				{
					continue;
				}
				// Reads RecognizerScript, not RecognizerTest, from other enemies, so each of those
				// enemies needs one.
				RecognizerScript recognizerScript = (RecognizerScript) (go.GetComponent("RecognizerScript"));
				if (recognizerScript.isDestroyer)
				{
					UnityEngine.Physics.IgnoreCollision(collider, go.collider);
				}
			}
			UnityEngine.GameObject[] gos2;
			gos2 = GameObject.FindGameObjectsWithTag("Turret");
			for (int index2 = 0; index2 < gos2.Length; index2++)
			{
				UnityEngine.Physics.IgnoreCollision(collider, gos2[index2].collider);
			}
		}
		// The tank is reached through OnTriggerEnter, so the solid contact between the two bodies
		// is not needed.
		UnityEngine.Physics.IgnoreCollision(target.collider, collider);
		this.targetY = transform.position.y;
		// The results include this object's own transform. Each Viewpoint after the first
		// overwrites viewpoint2, so with three such children the third one wins.
		foreach (UnityEngine.Transform child in GetComponentsInChildren(typeof(UnityEngine.Transform)))
		{
			if (child.gameObject.tag == "Viewpoint")
			{
				if (!viewpoint)
				{
					viewpoint = child.gameObject;
				}
				else
				{
					viewpoint2 = child.gameObject;
				}
			}
		}
		// This replaces the earlier lookup by name with a lookup by type.
		astarComponent = (AStar) GetComponent(typeof(AStar));
		thisTransform = transform;
	}
	
	/// <summary>
	/// Unity calls this every frame, because this class is not driven by RecognizerManager.
	/// </summary>
	public void Update()
	{
		if (!target)
		{
			return;
		}
		// Logs the sight result and the time every frame.
		UnityEngine.Debug.Log(canSeeTarget() + " " + Time.time);
	}
	
	public void OnCollisionEnter(UnityEngine.Collision collision)
	{
		UnityEngine.Debug.Log("RECOGNIZER COLLISION: " + collision.gameObject.name);
		if (collision.gameObject.tag == "Projectile")
		{
			rigidbody.AddRelativeForce(0, 0, -50);
			// A flat 0.35 per hit, so the unit dies on the 3rd hit even when it is a destroyer.
			damage += 0.35f;
			audio.PlayOneShot(recognizerHitSound);
			if ((damage > 1))
			{
				GameManager.addScore(500);
				// The spawned model gets no explosionCenterPoint from here. Its RigidBodyExplosion
				// keeps the prefab's value unless an ExplosionCenter child overrides it.
				Instantiate(deathModel, thisTransform.position, thisTransform.rotation);
				// Clears the grab timers, so a unit killed within 3.5 s of grabbing never runs
				// destroyPlayer.
				CancelInvoke();
				if (!isDestroyer)
				{
					// Raises the shared speed of RecognizerScript, not this class's own copy.
					RecognizerScript.speed += SPEED_INCREASE;
				}
				GameManager.registerDestroy(((!isDestroyer) ? EnemyTypes.RECOGNIZER : EnemyTypes.MDU), uid);
				// hasPlayer is set only after a successful grab, so only the unit holding the tank
				// releases it.
				if (hasPlayer)
				{
					tankController.setStuck(false);
				}
				// It never registered with RecognizerManager, so no removal is needed before
				// destroying it.
				Destroy(gameObject);
			}
			else
			{
				GameManager.addScore(200);
			}
		}
		else
		{
			// Bumping a unit named "Recognizer" re-plans the route only while the tank is free.
			// With UpdatePath empty, this does nothing here.
			if ((collision.gameObject.name == "Recognizer") && ((!hasPlayer) && (!tankController.getStuck())))
			{
				UpdatePath();
			}
		}
	}
	
	public void OnTriggerEnter(UnityEngine.Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			tankController = (TankController) other.gameObject.GetComponent(typeof(TankController));
			// True means another unit already holds the tank, so only the first unit to arrive
			// goes on.
			if (tankController.getStuck())
			{
				return;
			}
			tankController.setStuck(true);
			// enterChaseMode fills path with the tank's position, and the next line clears it at
			// once, so a grab always leaves path null.
			enterChaseMode();
			path = null;
			lastChaseCheck = -1;
			hasPlayer = true;
			CancelInvoke();
			if (!isDestroyer)
			{
				playAnimation();
				// Timeline after the grab: kill sound at 1.5 s, empty gun at 3.25 s, round over at
				// 3.5 s.
				Invoke("disablePlayer", 3.25f);
				Invoke("destroyPlayer", 3.5f);
				Invoke("killSound", 1.5f);
			}
			else
			{
				// Unlike RecognizerScript, the destroyer branch here doesn't call disablePlayer.
				killSound();
				destroyPlayer();
			}
		}
	}
	
	public void killPlayerDestroyer()
	{
	}
	
	public void disablePlayer()
	{
		// Resetting damage discards hits taken before the gun is emptied.
		damage = 0;
		tankController.emptyGun();
	}
	
	public void killSound()
	{
		audio.PlayOneShot(playerKillSound);
	}
	
	public void destroyPlayer()
	{
		// Only RecognizerScript components are disabled, so this RecognizerTest keeps running and
		// logging.
		GameManager.handleDeath(((!isDestroyer) ? 0 : 1));
		UnityEngine.GameObject[] gos = GameObject.FindGameObjectsWithTag("Enemy");
		foreach (UnityEngine.GameObject go in gos)
		{
			RecognizerScript script = go.GetComponent(typeof(RecognizerScript)) as RecognizerScript;
			script.enabled = false;
		}
		 
	}
	
	public void playAnimation()
	{
		(GetComponentInChildren(typeof(Animation)) as Animation).Play();
	}
	
	/// <summary>
	/// There is no TankController.isHidden check, so a hidden tank can still count as seen.
	/// </summary>
	public bool canSeeTarget()
	{
		int layerMask;
		RaycastHit hit;
		bool lineHit;
		// Also masks out layer 1 besides layer 2, so objects on either layer don't block the view.
		layerMask = (1 << 2 | 1 << 1);
		layerMask = (~layerMask);
		if (!viewpoint)
		{
			UnityEngine.Debug.Log("no viewpoint!");
		}
		else
		{
			lineHit = UnityEngine.Physics.Linecast(this.viewpoint.transform.position, target.transform.position, out hit, layerMask);
			// If the first ray hits something other than the tank, lineHit stays true and hit
			// holds that object, so the result is false.
			if (lineHit && ((hit.collider.gameObject == target)))
			{
				lineHit = UnityEngine.Physics.Linecast(this.viewpoint2.transform.position, target.transform.position, out hit, layerMask);
			}
			if (!lineHit)
			{
				return false;
			}
			else
			{
				return ((hit.collider.gameObject == target));
			}
		}
		return false;
	}
	
	/// <summary>
	/// Same test and mask as canSeeTarget.
	/// </summary>
	public bool canSeeTargetFromDestroyer()
	{
		int layerMask;
		RaycastHit hit;
		bool lineHit;
		layerMask = (1 << 2 | 1 << 1);
		layerMask = (~layerMask);
		if (!viewpoint)
		{
			UnityEngine.Debug.Log("no viewpoint!");
		}
		else
		{
			lineHit = UnityEngine.Physics.Linecast(this.viewpoint.transform.position, target.transform.position, out hit, layerMask);
			if (lineHit && ((hit.collider.gameObject == target)))
			{
				lineHit = UnityEngine.Physics.Linecast(this.viewpoint2.transform.position, target.transform.position, out hit, layerMask);
			}
			if (!lineHit)
			{
				return false;
			}
			else
			{
				return ((hit.collider.gameObject == target));
			}
		}
		return false;
	}
	
	/// <summary>
	/// Unlike RecognizerScript, this doesn't reset lastWaypointReached or set targetInView.
	/// </summary>
	public void enterChaseMode()
	{
		CancelInvoke();
		chaseMode = CHASE;
		path = new Vector3 [] { target.transform.position };
	}
	
	/// <summary>
	/// UpdatePath is empty, so this only changes chaseMode. Unlike RecognizerScript, no pending
	/// Invoke is cancelled.
	/// </summary>
	public void enterAStarMode()
	{
		chaseMode = ASTAR;
		UpdatePath();
	}
	
	public void UpdatePath()
	{
	}
	
	public void Main()
	{
	}
}
