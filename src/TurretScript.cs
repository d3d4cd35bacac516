/*
 * Turret logic: at Start it finds the object named "Tank" and then checks line of sight every 2 s
 * with a linecast. While the tank is seen, Update turns the gun toward it and fires when the gun
 * is within 35° and the cooldown has passed. A projectile hit scores points and destroys the
 * turret.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TurretScript : MonoBehaviour
{
    private GameObject target;
    private TankController tankController;
    public GameObject projectile;
    public AudioClip shotSound;
    private bool trackingTank = false;
    private int shotReset = 5;
    private float lastShot = 0.0f;
    private Transform turretGun;
    private RaycastHit hit = new RaycastHit();
    public GameObject deathModel;
    public GameObject hitEffect;
    private float damage = 0.0f;
    public int uid = 0;

    public void Start()
    {
        this.target = GameObject.Find("Tank");
        this.tankController = ((TankController)target.GetComponent("TankController"));
        this.turretGun = this.transform.Find("Turret_Gun");
        this.InvokeRepeating("checkForSight", 0, 2.0f);
    }

    public void OnCollisionEnter(UnityEngine.Collision collision)
    {
        if (collision.gameObject.tag == "Projectile")
        {
            // Once the level is complete, hits are ignored entirely, with no effect, score or
            // stats.
            if (LevelManager.levelComplete) return;
            GameObject novaClone =(GameObject) UnityEngine.Object.Instantiate(this.hitEffect, collision.contacts[0].point, Quaternion.identity);
            // Turns the effect so its up axis points at the camera; the effect is removed after 1
            // s.
            novaClone.transform.rotation = Quaternion.FromToRotation(Vector3.up, UnityEngine.Camera.main.transform.position - novaClone.transform.position);
            UnityEngine.Object.Destroy(novaClone, 1);
            this.damage += 1.5f;
            LevelStats.registerHit();
            // Each hit adds 1.5, so the first hit already passes 1.0.
            if (this.damage > 1.0)
            {
                GameManager.addScore(500);
                GameManager.registerDestroy(EnemyTypes.TURRET, uid);
                UnityEngine.Object.Instantiate(this.deathModel, this.transform.position, this.transform.rotation);
                // Stops the repeating sight check before the object is destroyed.
                this.CancelInvoke();
                UnityEngine.Object.Destroy(this.gameObject);
            }
            else
                GameManager.addScore(200);
        }
    }

    public void Update()
    {

        if (this.trackingTank)
        {
            UnityEngine.Vector3 relativePos = this.target.transform.position - this.transform.position;
            // Flattening y keeps the aim horizontal. Slerp at deltaTime * 3 turns the gun a
            // fraction of the remaining angle each frame.
            relativePos.y = 0;
            UnityEngine.Quaternion rotation = UnityEngine.Quaternion.LookRotation(relativePos);
            this.turretGun.rotation = UnityEngine.Quaternion.Slerp(this.turretGun.rotation, rotation, UnityEngine.Time.deltaTime * 3);
            if (UnityEngine.Time.time > this.lastShot && UnityEngine.Vector3.Angle(this.turretGun.forward, relativePos) < 35)
                this.shootGun();
        }
    }

    public void shootGun()
    {
        UnityEngine.RaycastHit hit = new UnityEngine.RaycastHit();
        // Masks every layer except layer 2, Unity's Ignore Raycast layer.
        int layerMask = (1 << 2);
        layerMask = ~layerMask;
        if (UnityEngine.Physics.Raycast(this.turretGun.position, this.turretGun.forward, out hit, UnityEngine.Mathf.Infinity, layerMask))
        {
            // A wall in front of the barrel, or no hit at all, cancels the shot without setting
            // the cooldown, so Update tries again on the next frame.
            if (hit.collider.gameObject.tag == "Wall") return;
        }
        else return;


        // The projectile is aimed straight at the tank rather than along the barrel, and is moved
        // 0.75 units forward so it starts clear of the turret.
        UnityEngine.GameObject clone = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.projectile, this.turretGun.position, UnityEngine.Quaternion.LookRotation(this.target.transform.position - this.turretGun.position));
        ProjectileScript newBullet = ((ProjectileScript)clone.GetComponent("ProjectileScript"));

        newBullet.shootAtTank = true;

        UnityEngine.Physics.IgnoreCollision(clone.collider, this.collider);
        clone.transform.Translate(UnityEngine.Vector3.forward * 0.75f, Space.Self);
        // Sets a five-second cooldown from now.
        this.lastShot = UnityEngine.Time.time + this.shotReset;
        ((UnityEngine.AudioSource) this.GetComponent(typeof(UnityEngine.AudioSource))).PlayOneShot(this.shotSound);
    }

    public void checkForSight()
    {
        this.trackingTank = this.canSeeTarget();
    }

    public void canStillSeeTarget()
    {
        int layerMask = (1 << 2);
        layerMask = ~layerMask;
    }

    public bool canSeeTarget()
    {
        int layerMask = (1 << 2);
        layerMask = ~layerMask;
        // The tank counts as seen only when the first collider on the line from turret to tank
        // belongs to the Tank object itself; anything in between blocks it.
        if (UnityEngine.Physics.Linecast(this.transform.position, this.target.transform.position, out this.hit, layerMask))
            return this.hit.collider.gameObject == this.target;
        return false;
    }

}
