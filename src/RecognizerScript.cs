/*
 * Drives an enemy that hunts the player's tank, either along a grid path or by chasing the tank's
 * live position. Start wires up references and collision exclusions, registers with
 * RecognizerManager and schedules UpdatePath. UpdatePath either switches to chase or asks the
 * AStar component for a path, which comes back through handlePath; handlePath then schedules the
 * next request. doUpdate steers the rigidbody toward the last entry of the path array, pops
 * entries as they are reached and, in chase mode, pushes fresh tank positions onto its front.
 * Touching the tank traps it and runs a timed kill sequence, and projectile hits build damage
 * until the enemy is swapped for a death model.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityScript.Lang;
using Object = UnityEngine.Object;

[Serializable]
public class RecognizerScript : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance shares it: each recognizer kill raises speed for all recognizers,
    /// and any non-destroyer's Start resets it to START_SPEED.
    /// </summary>
    public static double START_SPEED = 100.15f;
    public static double SPEED_INCREASE = 20f;
    public static double speed = START_SPEED;
    /// <summary>
    /// Values for chaseMode; doUpdate and handlePath compare chaseMode against CHASE to choose
    /// behaviour.
    /// </summary>
    public static string ASTAR = "astar";
    public static string CHASE = "chase";
    public static string DIRECTIONAL = "directional";
    
    
    public bool isDestroyer= false;
    
    public UnityEngine.GameObject target;
    
    private TankController tankController;
    
    /// <summary>
    /// Consumed from its end: the last element is the current steering target and is popped when
    /// reached, while chase positions are added at the front.
    /// </summary>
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
    
    public UnityEngine.GameObject hitEffect;
    
    /// <summary>
    /// Whole-second time of the last sight check; -1 switches off the periodic check in doUpdate,
    /// which happens once the tank is caught.
    /// </summary>
    private int lastChaseCheck= -1;
    
    public float chaseAddInterval= 0.25f;
    
    private float lastChaseAdd= 0f;
    
    /// <summary>
    /// Height captured in Start; steering targets are flattened to it and LateUpdate pins
    /// destroyers to it.
    /// </summary>
    private double targetY;
    
    private double currentY;
    
    private bool hasPlayer= false;
    
    /// <summary>
    /// Accumulated hit damage; once it goes above 1 the enemy is destroyed.
    /// </summary>
    private double damage= 0f;
    
    public UnityEngine.AudioClip recognizerHitSound;
    
    public UnityEngine.AudioClip recognizerKillSound;
    
    /// <summary>
    /// Chase mode gives up after 5 seconds pass without this being refreshed by a popped entry or
    /// by enterChaseMode.
    /// </summary>
    private float lastWaypointReached = 0f;
    
    private UnityEngine.Transform thisTransform;
    
    public UnityEngine.AudioClip playerKillSound;
    
    public int uid= 0;
    
    public Waypoint lastWaypoint;
    
    public Waypoint currentWaypoint;
    
    private float testAngle;
    
    public bool isBackTracking = false;
    
    public Waypoint tempWP;
    
    private bool targetInView= false;
    
    /// <summary>
    /// Blocks overlapping A* requests; it is cleared by handlePath, or by UpdatePath when it goes
    /// straight to chase.
    /// </summary>
    private bool pathUpdating = false;
    
    public RecognizerScript()
    {
       
    }
    
    public void Awake()
    {
       
    }
    
    public void Start()
    {
        rigidbody.inertiaTensor = new UnityEngine.Vector3(5f, 1f, 1f);
        // Finds the tank by object name, and the following lines assume it exists and has a
        // TankController.
        target = UnityEngine.GameObject.Find("Tank");
        tankController = (TankController) (target.GetComponent("TankController"));
        astarComponent = (AStar) GetComponent("AStar");
        // Destroyers move at three quarters of the tank's speed; other enemies instead reset the
        // shared speed and stop colliding with destroyers and turrets.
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
				// The loop casts every Enemy-tagged object to RecognizerScript, so each one is
				// expected to carry that component.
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
        // Physical contact with the tank is ignored, so catching it is left to OnTriggerEnter.
        UnityEngine.Physics.IgnoreCollision(target.collider, collider);
        this.targetY = transform.position.y;
        // The first Viewpoint-tagged child becomes viewpoint, and each later one overwrites
        // viewpoint2, so with three such children the last one wins.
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
        astarComponent = (AStar) GetComponent(typeof(AStar));
        thisTransform = transform;
        RecognizerManager.instance.addRecognizer(this);
        // The first request comes after a random whole number of seconds from 1 to 5, because the
        // integer Range excludes its maximum, so enemies start their requests at different times.
        Invoke("UpdatePath", UnityEngine.Random.Range(1,6));
    }
    
    /// <summary>
    /// doUpdate is not a Unity message name, so it runs only when called explicitly; each call
    /// pulls a caught tank, checks sight, then steers.
    /// </summary>
    public void doUpdate()
    {
        if (!target)
        {
            return;
        }
        if (hasPlayer)
        {
            if (!isDestroyer){
                // Closes 1.5% of the remaining gap each call: at 10 units away the enemy moves
                // 0.15 toward the tank.
                thisTransform.position = thisTransform.position - (thisTransform.position - target.transform.position) * 0.015f;
            }
           
        }
        // With an interval of 2 and a last check at 8, the next check runs once Time.time passes
        // 10.
        if (((lastChaseCheck > -1) && ((Time.time - chaseCheckInterval) > lastChaseCheck)))
        {
            lastChaseCheck = ((int) Time.time);
            if (canSeeTarget())
            {
                enterChaseMode();
            }
        }
        if (((path != null) && (path.length > 0)))
        {
            UnityEngine.Vector3 dir;
            dir = ((UnityEngine.Vector3) path[path.length - 1]);
            // The target is flattened to the enemy's own height, so steering stays horizontal and
            // the distance ignores height.
            dir.y = ((float) targetY);
            dir = (dir - thisTransform.position);
            double distance;
            distance = dir.magnitude;
            UnityEngine.Quaternion rot;
            rot = UnityEngine.Quaternion.LookRotation(dir);
            dir.Normalize();
            if (isDestroyer)
            {
                testAngle = UnityEngine.Vector3.Angle(dir, thisTransform.forward);
                // A destroyer only thrusts when its heading is within 7 degrees of the target
                // direction, but it keeps turning either way.
                if (testAngle < 7)
                {
                    rigidbody.AddForce(dir * destroyerSpeed * Time.deltaTime);
                }
                thisTransform.rotation = UnityEngine.Quaternion.Slerp(thisTransform.rotation, rot, ((float) (rotationSpeed * Time.deltaTime)));
            }
            else
            {
                rigidbody.AddForce(dir * ((float) speed) * Time.deltaTime);
                thisTransform.rotation = UnityEngine.Quaternion.Slerp(thisTransform.rotation, rot, ((float) (rotationSpeed * Time.deltaTime)));
            }
            // Within 0.2 units the entry counts as reached and is popped, which exposes the next
            // one as the target.
            if ((distance < 0.2f))
            {
                lastWaypointReached = Time.time;
                path.pop();
            }
            if ((chaseMode == CHASE))
            {
                // After 5 seconds in chase mode with no entry reached, the enemy falls back to A*
                // only if it cannot see the tank.
                if ((Time.time - lastWaypointReached) > 5f)
                {
                    if (!canSeeTarget())
                    {
                        enterAStarMode();
                    }
                }
                else
                {
                    // Otherwise the tank's current position is added at the front, at most once
                    // per chaseAddInterval and never while the tank is hidden; because steering
                    // reads from the end, these points are visited in the order they were added.
                    if ((Time.time - chaseAddInterval) > lastChaseAdd)
                    {
                        if (!TankController.isHidden)
                        {
                            path.unshift(target.transform.position);
                            lastChaseAdd = Time.time;
                        }
                    }
                }
            }
        }
        else
        {
            // An empty path while not holding the tank ends a chase, unless the tank is already
            // trapped.
            if (((path != null) && ((path.length == 0) && (!hasPlayer))))
            {
                if (!tankController.getStuck())
                {
                    // A chase that has run out of points falls back to A*.
                    if (chaseMode == CHASE) enterAStarMode();
                }
            }
        }
    }
    
    public void LateUpdate()
    {
        if (isDestroyer)
        {
            UnityEngine.Vector3 transformPosition;
            transformPosition = transform.position;
            // Restores the height after physics has moved the destroyer, keeping it at targetY.
            transformPosition.y = ((float) targetY);
            transform.position = transformPosition;
        }
    }
    
    public void OnCollisionEnter(UnityEngine.Collision collision)
    {
        // Each projectile hit spawns a one-second effect turned toward the main camera, knocks the
        // enemy back and adds damage.
        if (collision.gameObject.tag == "Projectile")
        {
            LevelStats.registerHit();
            UnityEngine.GameObject effect;
            effect = ((UnityEngine.GameObject) Instantiate(hitEffect, collision.contacts[0].point, UnityEngine.Quaternion.identity));
            effect.transform.rotation = UnityEngine.Quaternion.FromToRotation(UnityEngine.Vector3.up, Camera.main.transform.position - effect.transform.position);
            Destroy(effect, 1);
            rigidbody.AddRelativeForce(0, 0, -50);
            // A recognizer takes 0.35 per hit and dies on the third hit (1.05 > 1); a destroyer
            // takes 0.55 and dies on the second hit (1.1).
            damage += ((!isDestroyer) ? (0.35f) : (0.55f));
            audio.PlayOneShot(recognizerHitSound);
            if ((damage > 1))
            {
                GameManager.addScore(500);
                UnityEngine.GameObject deathInstance;
                deathInstance = ((UnityEngine.GameObject) Instantiate(deathModel, thisTransform.position, thisTransform.rotation));
                RigidBodyExplosion rbScript;
                rbScript = ((RigidBodyExplosion) deathInstance.GetComponentInChildren(typeof(RigidBodyExplosion)));
                rbScript.explosionCenterPoint = collision.contacts[0].point;
                // Cancels any pending UpdatePath or kill-sequence calls before the object is
                // destroyed.
                CancelInvoke();
                if (!isDestroyer)
                {
                    speed += SPEED_INCREASE;
                }
                GameManager.registerDestroy(((!isDestroyer) ? EnemyTypes.RECOGNIZER : EnemyTypes.MDU), uid);
                // Frees the tank if this enemy was the one holding it.
                if (hasPlayer)
                {
                    tankController.setStuck(false);
                }
                RecognizerManager.instance.removeRecognizer(this);
                Destroy(gameObject);
            }
            else
            {
                GameManager.addScore(200);
            }
        }
    }
    
    public void OnTriggerEnter(UnityEngine.Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            tankController = (TankController) other.gameObject.GetComponent(typeof(TankController));
            // A tank that is already trapped is left to the enemy holding it.
            if (tankController.getStuck())
            {
                return;
            }
            tankController.setStuck(true);
            enterChaseMode();
            // Discards the chase path that was just set and switches off sight checks, so the
            // enemy stops steering and only pulls the tank.
            path = null;
            lastChaseCheck = -1;
            hasPlayer = true;
            CancelInvoke();
            if (!isDestroyer)
            {
                // Recognizer timeline: kill sound at 1.5 s, gun emptied at 3.25 s, death at 3.5 s;
                // a destroyer does all three at once.
                playAnimation();
                Invoke("disablePlayer", 3.25f);
                Invoke("destroyPlayer", 3.5f);
                Invoke("killSound", 1.5f);
            }
            else
            {
                disablePlayer();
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
        damage = 0;
        tankController.emptyGun();
    }
    
    public void killSound()
    {
        audio.PlayOneShot(playerKillSound);
    }
    
    public void destroyPlayer()
    {
        // Passes 0 for a recognizer kill and 1 for a destroyer kill.
        GameManager.handleDeath(((!isDestroyer) ? 0 : 1));
        // Disables the script on every Enemy-tagged object, this one included, so all enemies stop
        // updating.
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
    /// Both viewpoints need a clear line to the tank: the second linecast runs only when the first
    /// one hits the tank, and the result is whether the last cast hit it.
    /// </summary>
    public bool canSeeTarget()
    {
        if (TankController.isHidden) return false;
        int layerMask;
        RaycastHit hit;
        bool lineHit;
        // Mask covering every layer except layer 2, Unity's built-in Ignore Raycast layer.
        layerMask = (1 << 2);
        layerMask = (~layerMask);
        if (!viewpoint)
        {
            UnityEngine.Debug.Log("no viewpoint!");
        }
        else
        {
            lineHit = UnityEngine.Physics.Linecast(this.viewpoint.transform.position, target.transform.position, out hit, layerMask);
            if (lineHit && hit.collider.gameObject == target)
            {
                lineHit = UnityEngine.Physics.Linecast(this.viewpoint2.transform.position, target.transform.position, out hit, layerMask);
            }
            if (!lineHit)
            {
                return false;
            }
            else
            {
                return hit.collider.gameObject == target;
            }
        }
		return false;
    }
    
    /// <summary>
    /// Applies the same two-viewpoint test as canSeeTarget.
    /// </summary>
    public bool canSeeTargetFromDestroyer()
    {
        if (TankController.isHidden) return false;
        int layerMask;
        RaycastHit hit;
        bool lineHit;
        layerMask = (1 << 2);
        layerMask = (~layerMask);
        if (!viewpoint)
        {
            UnityEngine.Debug.Log("no viewpoint!");
        }
        else
        {
            lineHit = UnityEngine.Physics.Linecast(this.viewpoint.transform.position, target.transform.position, out hit, layerMask);
            if (lineHit && hit.collider.gameObject == target)
            {
                lineHit = UnityEngine.Physics.Linecast(this.viewpoint2.transform.position, target.transform.position, out hit, layerMask);
            }
            if (!lineHit)
            {
                return false;
            }
            else
            {
                return hit.collider.gameObject == target;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Cancels pending path requests and restarts the path as the tank's current position alone;
    /// the 5-second chase timeout counts from here.
    /// </summary>
    public void enterChaseMode()
    {
        CancelInvoke();
        lastWaypointReached = Time.time;
        chaseMode = CHASE;
        targetInView = true;
        if (traceDebug)
        {
            UnityEngine.Debug.Log("ENTERED CHASE MODE");
        }
        path = new Vector3 [] { target.transform.position };
    }
    
    /// <summary>
    /// Switches to grid pathing and makes an immediate request in place of any scheduled one.
    /// </summary>
    public void enterAStarMode()
    {
        if (traceDebug)
        {
            UnityEngine.Debug.Log("entereding astar mode");
        }
        chaseMode = ASTAR;
        CancelInvoke();
        UpdatePath();
    }
    
    public void UpdatePath()
    {
        if (pathUpdating) return;
        pathUpdating = true;
        if (!audio.isPlaying) audio.Play();
        lastChaseCheck = ((int) Time.time);
        targetInView = false;
        // Only destroyers test for sight here; for other enemies targetInView stays false, so they
        // always request a path.
        if (isDestroyer)
        {
            if (canSeeTargetFromDestroyer())
            {
                targetInView = true;
            }
            else
            {
                if (canSeeTarget())
                {
                    targetInView = true;
                }
            }
        }
        if (targetInView)
        {
            enterChaseMode();
            pathUpdating = false;
        }
        else
        {
            chaseMode = ASTAR;
            // While the tank is hidden, NewBogusPath receives only the enemy's own position; both
            // requests use x and z as grid coordinates, and their results come back through
            // handlePath because this script is passed in.
            if (TankController.isHidden)
            {
                astarComponent.StartCoroutine_Auto(astarComponent.NewBogusPath(new Vector2(thisTransform.position.x, thisTransform.position.z), this));
            } else {
                astarComponent.StartCoroutine_Auto(astarComponent.NewPath(new Vector2(thisTransform.position.x, thisTransform.position.z), new Vector2(target.transform.position.x, target.transform.position.z), this));
            }
        }
    }
    
    /// <summary>
    /// Callback with the A* result. It ends the request, and the result is ignored in chase mode.
    /// Otherwise it schedules the next request in 8 seconds.
    /// </summary>
    public void handlePath(UnityScript.Lang.Array newPath)
    {
        pathUpdating = false;
        if (chaseMode == CHASE)
        {
            return;
        }
        if (!gameObject)
        {
            return;
        }
        path = newPath;
        Invoke("UpdatePath", 8);
    }
    
    public void Main()
    {
    }
}
