/*
 * Destroys its GameObject on the first frame more than destroyTime seconds after Start, two
 * seconds by default.
 */
using UnityEngine;
using System;

[System.Serializable]
public class SelfDestructTimeOut : MonoBehaviour
{
    public float destroyTime = 2.0f;

    private float endTime;

    public void Start()
    {
        this.endTime = Time.time + this.destroyTime;
    }

    public void Update()
    {
        if (Time.time > this.endTime)
            UnityEngine.Object.Destroy(this.gameObject);
    }

}
