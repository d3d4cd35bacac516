/*
 * Shrinks local z scale by scaleSpeed units per second, destroying the object once it falls below
 * zero.
 */
using UnityEngine;
using System;

[Serializable]
public class TransportArrival : MonoBehaviour
{
	public double scaleSpeed = 2f;
			
	public void  Update (){
		double d = transform.localScale.z - Time.deltaTime*scaleSpeed;
		Vector3 v = transform.localScale;
		v.z = (float)d;
		transform.localScale = v;
		if(transform.localScale.z < 0){
			Destroy(gameObject);
		}
	}
}
