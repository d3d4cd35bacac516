/*
 * Throws apart the rigidbody pieces of a spawned death model, then removes the whole model. Start
 * defers blowApart through Invoke, so a center point set right after instantiation, as
 * RecognizerScript does, is already in place. blowApart then schedules terminate three seconds
 * later.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityScript.Lang;
using Object = UnityEngine.Object;

[Serializable]
public class RigidBodyExplosion : MonoBehaviour
{
    private UnityEngine.GameObject explosionCenter;
    
    public float power;
    
    public float spin;
    
    public float range;
    
    public float upwardsBias;
    
    public UnityEngine.Vector3 explosionCenterPoint;
    
    public RigidBodyExplosion()
    {
        this.power = 500f;
        this.spin = 1000f;
        this.range = 20f;
        this.upwardsBias = 0f;
    }
    
    public void Start()
    {
        Invoke("blowApart", 0f);
    }
    
    public void blowApart()
    {
        // Under this check, the center point is replaced by the position of the first child named
        // ExplosionCenter, if there is one.
        if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.explosionCenterPoint, null))
        {
            foreach (UnityEngine.Transform child in GetComponentsInChildren(typeof(UnityEngine.Transform)))
            {
                if (child.gameObject.name == "ExplosionCenter")
                {
                    explosionCenter = child.gameObject;
                    this.explosionCenterPoint = this.explosionCenter.transform.position;
                    break;
                }
            }
        }
        UnityEngine.Debug.Log("EP: " + this.explosionCenterPoint);
        // Every child rigidbody gets gravity, an explosion push of power within range, and a
        // random spin of magnitude up to spin.
        foreach (UnityEngine.Rigidbody piece in GetComponentsInChildren(typeof(UnityEngine.Rigidbody)))
        {
            piece.useGravity = true;
            piece.AddExplosionForce(power, this.explosionCenterPoint, range, upwardsBias);
            UnityEngine.Vector3 torque;
            torque = UnityEngine.Random.insideUnitSphere * spin;
            piece.AddTorque(torque.x, torque.y, torque.z);
        }
        Invoke("terminate", 3);
    }
    
    public void terminate()
    {
        UnityEngine.Debug.Log("Destroyed");
        // Destroys the parent, so this component has to sit on a child of the model's root.
        Destroy(transform.parent.gameObject);
    }
    
    public void Main()
    {
    }
}
