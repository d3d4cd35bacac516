using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityScript.Lang;
using Object = UnityEngine.Object;

/// <summary>
/// Sits on a death model. Scatters every child rigidbody, then destroys the parent after 3 seconds,
/// so the model must be nested under a parent.
/// </summary>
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
        // A zero-delay Invoke runs blowApart after Start, so explosionCenterPoint set by the
        // spawner right after Instantiate is already in place.
        Invoke("blowApart", 0f);
    }
    
    public void blowApart()
    {
        UnityScript.Lang.Array componentsInChildren1;
        componentsInChildren1 = ((UnityScript.Lang.Array) ((object[]) GetComponentsInChildren(typeof(UnityEngine.Transform))));
        System.Collections.IEnumerator enumerator1;
        enumerator1 = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(componentsInChildren1);
        // A Vector3 is never null, so this branch always runs. A child named ExplosionCenter, if
        // present, overrides the point set by the spawner.
        if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.explosionCenterPoint, null))
        {
            while (enumerator1.MoveNext())
            {
                UnityEngine.Transform child;
                child = ((UnityEngine.Transform) Boo.Lang.Runtime.RuntimeServices.Coerce(enumerator1.Current, typeof(UnityEngine.Transform)));
                if (((UnityEngine.Object) (((UnityEngine.Component) child).gameObject)).name == "ExplosionCenter")
                {
                    explosionCenter = ((UnityEngine.Component) child).gameObject;
                    UnityScript.Lang.UnityRuntimeServices.Update(enumerator1, child);
                    this.explosionCenterPoint = this.explosionCenter.transform.position;
                    break;
                }
            }
        }
        UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("EP: ", this.explosionCenterPoint));
        UnityScript.Lang.Array componentsInChildren2;
        componentsInChildren2 = ((UnityScript.Lang.Array) ((object[]) GetComponentsInChildren(typeof(UnityEngine.Rigidbody))));
        System.Collections.IEnumerator enumerator2;
        enumerator2 = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(componentsInChildren2);
        while (enumerator2.MoveNext())
        {
            UnityEngine.Rigidbody child3;
            child3 = ((UnityEngine.Rigidbody) Boo.Lang.Runtime.RuntimeServices.Coerce(enumerator2.Current, typeof(UnityEngine.Rigidbody)));
            child3.useGravity = true;
            UnityScript.Lang.UnityRuntimeServices.Update(enumerator2, child3);
            // Force falls off to zero at range (20) from the center. upwardsBias 0 keeps the push
            // radial.
            child3.AddExplosionForce(power, this.explosionCenterPoint, range, upwardsBias);
            UnityScript.Lang.UnityRuntimeServices.Update(enumerator2, child3);
            UnityEngine.Vector3 torque;
            // Random spin of up to spin (1000) in magnitude on each piece.
            torque = UnityEngine.Random.insideUnitSphere * spin;
            child3.AddTorque(torque.x, torque.y, torque.z);
            UnityScript.Lang.UnityRuntimeServices.Update(enumerator2, child3);
        }
        Invoke("terminate", 3);
    }
    
    public void terminate()
    {
        UnityEngine.Debug.Log("Destroyed");
        Destroy(transform.parent.gameObject);
    }
    
    public void Main()
    {
    }
}
