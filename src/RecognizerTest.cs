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
	public static double speed = 100.15f;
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
		astarComponent = ((AStar) (((Component)this).GetComponent("AStar")));
		if (this.isDestroyer)
		{
			this.destroyerSpeed = tankController.speed * 0.75f;
		}
		else
		{
			speed = START_SPEED;
			UnityEngine.GameObject[] gos;
			UnityEngine.GameObject go;
			gos = GameObject.FindGameObjectsWithTag("Enemy");
			int index = 0;
			UnityEngine.GameObject[] array = gos;
			int num;
			for (num = ((global::System.Array) array).Length; index < num; index = checked(index + 1))
			{
				go = array[index];
				if (go == this.gameObject)
				{
					continue;
				}
				// Reads RecognizerScript, not RecognizerTest, from other enemies, so each of those
				// enemies needs one.
				RecognizerScript recognizerScript = (RecognizerScript) (go.GetComponent("RecognizerScript"));
				if (recognizerScript.isDestroyer)
				{
					UnityEngine.Physics.IgnoreCollision((UnityEngine.Collider) Boo.Lang.Runtime.RuntimeServices.Coerce(collider, typeof(UnityEngine.Collider)), (UnityEngine.Collider) Boo.Lang.Runtime.RuntimeServices.Coerce(go.collider, typeof(UnityEngine.Collider)));
				}
			}
			UnityEngine.GameObject[] gos2;
			gos2 = GameObject.FindGameObjectsWithTag("Turret");
			for (int index2 = 0; index2 < gos2.Length; index2 = checked(index2 + 1))
			{
				UnityEngine.Physics.IgnoreCollision((UnityEngine.Collider) Boo.Lang.Runtime.RuntimeServices.Coerce(collider, typeof(UnityEngine.Collider)), (UnityEngine.Collider) Boo.Lang.Runtime.RuntimeServices.Coerce(gos2[index2].collider, typeof(UnityEngine.Collider)));
			}
		}
		UnityEngine.Physics.IgnoreCollision((UnityEngine.Collider) Boo.Lang.Runtime.RuntimeServices.Coerce(target.collider, typeof(UnityEngine.Collider)), (UnityEngine.Collider) Boo.Lang.Runtime.RuntimeServices.Coerce(collider, typeof(UnityEngine.Collider)));
		this.targetY = transform.position.y;
		UnityScript.Lang.Array componentsInChildren;
		componentsInChildren = ((UnityScript.Lang.Array) ((object[]) GetComponentsInChildren(typeof(UnityEngine.Transform))));
		System.Collections.IEnumerator enumerator;
		enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(componentsInChildren);
		while (enumerator.MoveNext())
		{
			UnityEngine.Transform child;
			child = ((UnityEngine.Transform) Boo.Lang.Runtime.RuntimeServices.Coerce(enumerator.Current, typeof(UnityEngine.Transform)));
			if (((Boolean) (((UnityEngine.Component) child).gameObject.tag == "Viewpoint")))
			{
				if (!((Boolean) viewpoint))
				{
					viewpoint = ((UnityEngine.Component) child).gameObject;
					UnityScript.Lang.UnityRuntimeServices.Update(enumerator, child);
				}
				else
				{
					viewpoint2 = ((UnityEngine.Component) child).gameObject;
					UnityScript.Lang.UnityRuntimeServices.Update(enumerator, child);
				}
			}
		}
		astarComponent = ((AStar) (((Component)this).GetComponent(typeof(AStar))));
		thisTransform = transform;
	}
	
	public void Update()
	{
		RecognizerTest self_;
		self_ = this;
		if (!((Boolean) target))
		{
			return;
		}
		// Logs the sight result and the time every frame.
		UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(self_.canSeeTarget(), " "), Time.time));
	}
	
	public void OnCollisionEnter(UnityEngine.Collision collision)
	{
		RecognizerTest self_;
		self_ = this;
		UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("RECOGNIZER COLLISION: ", ((UnityEngine.Object) (collision.gameObject)).name));
		if (((Boolean) (collision.gameObject.tag == "Projectile")))
		{
			UnityEngine.GameObject enemy;
			enemy = ((UnityEngine.GameObject) Boo.Lang.Runtime.RuntimeServices.Coerce(collision.gameObject, typeof(UnityEngine.GameObject)));
			rigidbody.AddRelativeForce(0, 0, -50);
			// A flat 0.35 per hit, so the unit dies on the 3rd hit even when it is a destroyer.
			damage += 0.35f;
			audio.PlayOneShot(recognizerHitSound);
			if ((damage > 1))
			{
				GameManager.addScore(500);
				Instantiate(deathModel, thisTransform.position, thisTransform.rotation);
				CancelInvoke();
				if (!isDestroyer)
				{
					// Raises the shared speed of RecognizerScript, not this class's own copy.
					RecognizerScript.speed += SPEED_INCREASE;
				}
				GameManager.registerDestroy(((!isDestroyer) ? EnemyTypes.RECOGNIZER : EnemyTypes.MDU), uid);
				if (hasPlayer)
				{
					tankController.setStuck(false);
				}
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
			if (((Boolean) ((((UnityEngine.Object) (collision.gameObject)).name == "Recognizer") && ((!hasPlayer) && (!tankController.getStuck())))))
			{
				self_.UpdatePath();
			}
		}
	}
	
	public void OnTriggerEnter(UnityEngine.Collider other)
	{
		RecognizerTest self_;
		self_ = this;
		if (((Boolean) (((UnityEngine.Component) other).gameObject.tag == "Player")))
		{
			tankController = ((TankController) (((UnityEngine.Component) other).gameObject.GetComponent(typeof(TankController))));
			if (tankController.getStuck())
			{
				return;
			}
			tankController.setStuck(true);
			self_.enterChaseMode();
			path = null;
			lastChaseCheck = -1;
			hasPlayer = true;
			CancelInvoke();
			if (!isDestroyer)
			{
				self_.playAnimation();
				Invoke("disablePlayer", 3.25f);
				Invoke("destroyPlayer", 3.5f);
				Invoke("killSound", 1.5f);
			}
			else
			{
				// Unlike RecognizerScript, the destroyer branch here doesn't call disablePlayer.
				self_.killSound();
				self_.destroyPlayer();
			}
		}
	}
	
	public void killPlayerDestroyer()
	{
	}
	
	public void disablePlayer()
	{
		damage = 0;
		tankController.emptyGun();
	}
	
	public void killSound()
	{
		audio.PlayOneShot(playerKillSound);
	}
	
	public void destroyPlayer()
	{
		GameManager.handleDeath(((!isDestroyer) ? 0 : 1));
		UnityEngine.GameObject[] gos;
		RecognizerScript script;
		UnityEngine.GameObject go;
		gos = GameObject.FindGameObjectsWithTag("Enemy");
		int index = 0;
		UnityEngine.GameObject[] array = gos;
		for (int num = ((global::System.Array) array).Length; index < num; index = checked(index + 1))
		{
			go = array[index];
			script = go.GetComponent(typeof(RecognizerScript)) as global::RecognizerScript;
			((Behaviour) script).enabled = false;
		}
		 
	}
	
	public void playAnimation()
	{
		(((Component)this).GetComponentInChildren(typeof(Animation)) as Animation).Play();
	}
	
	public bool canSeeTarget()
	{
		int layerMask;
		RaycastHit hit;
		RaycastHit ahit;
		bool lineHit;
		// Also masks out layer 1 besides layer 2, so objects on either layer don't block the view.
		layerMask = (1 << 2 | 1 << 1);
		hit = default(RaycastHit);
		ahit = hit;
		layerMask = (~layerMask);
		if (!((Boolean) viewpoint))
		{
			UnityEngine.Debug.Log("no viewpoint!");
		}
		else
		{
			lineHit = UnityEngine.Physics.Linecast(this.viewpoint.transform.position, target.transform.position, out ahit, layerMask);
			if (lineHit && ((ahit.collider.gameObject == target)))
			{
				lineHit = UnityEngine.Physics.Linecast(this.viewpoint2.transform.position, target.transform.position, out ahit, layerMask);
			}
			if (!lineHit)
			{
				return false;
			}
			else
			{
				return ((ahit.collider.gameObject == target));
			}
		}
		return false;
	}
	
	public bool canSeeTargetFromDestroyer()
	{
		int layerMask;
		RaycastHit hit;
		RaycastHit ahit;
		bool lineHit;
		layerMask = (1 << 2 | 1 << 1);
		hit = default(RaycastHit);
		ahit = hit;
		layerMask = (~layerMask);
		if (!((Boolean) viewpoint))
		{
			UnityEngine.Debug.Log("no viewpoint!");
		}
		else
		{
			lineHit = UnityEngine.Physics.Linecast(this.viewpoint.transform.position, target.transform.position, out ahit, layerMask);
			if (lineHit && ((ahit.collider.gameObject == target)))
			{
				lineHit = UnityEngine.Physics.Linecast(this.viewpoint2.transform.position, target.transform.position, out ahit, layerMask);
			}
			if (!lineHit)
			{
				return false;
			}
			else
			{
				return ((ahit.collider.gameObject == target));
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
	
	public void enterAStarMode()
	{
		RecognizerTest self_;
		self_ = this;
		chaseMode = ASTAR;
		self_.UpdatePath();
	}
	
	public void UpdatePath()
	{
	}
	
	public void Main()
	{
	}
}
