/*
 * Teleports the player to a random walkable map node 1.5 s after it enters the pad's trigger,
 * while Update ramps up a camera blur and a vertical stretch. Leaving the pad first cancels the
 * jump, and the effect then winds back down. setWalkableMap has to supply the nodes before a
 * transport runs, and the main camera needs a BlurEffect.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TransportPad : MonoBehaviour
{
    private UnityEngine.GameObject tank;
    protected UnityScript.Lang.Array walkableMap;
    protected bool walkSet = false;
    protected double mapScaled = 0;
    public UnityEngine.AudioClip transportStartSound;
    public UnityEngine.AudioClip transportSuccessSound;
    public UnityEngine.GameObject arrivalEffect;
    private UnityEngine.Matrix4x4 originalProjection;
    private bool inside = false;
    private double viewScale = 1.0f;
    public double maxViewScale = 8.0f;
    private UnityEngine.Matrix4x4 p;
    private BlurEffect blur;
    private bool enableEffect = false;
    private double blurAmt = 0.0f;
    private double transportElapsedTime = 0.0f;
    public double transportTriggerTime = 1.0f;

    public void Start()
    {

        this.blur = ((BlurEffect)UnityEngine.Camera.main.GetComponent("BlurEffect"));
    }

    public void setWalkableMap(UnityScript.Lang.Array map, double scale)
    {
        // Only the first map is kept.
        if (walkSet) return;
        walkSet = true;
        this.walkableMap = map;
        this.mapScaled = scale;
    }

    public void OnTriggerEnter(UnityEngine.Collider other)
    {
        // inside stops a second transport from being queued while the player is still on the pad.
        if (other.gameObject.tag == "Player" && (! this.inside))
        {
            this.tank = other.gameObject;
            this.Invoke("transportTank", 1.5f);
            // Saved so the zoom can be rebuilt from, and restored to, the unscaled projection. While
            // an earlier zoom still unwinds, the camera holds a scaled one, so the saved one stays.
            if (this.transportElapsedTime <= 0) this.originalProjection = UnityEngine.Camera.main.projectionMatrix;
            this.inside = true;
            ((UnityEngine.AudioSource) this.GetComponent(typeof(UnityEngine.AudioSource))).PlayOneShot(this.transportStartSound);
        }
    }

    public void OnTriggerExit(UnityEngine.Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            this.CancelInvoke("transportTank");
            this.inside = false;
            // Update still writes a shrinking stretch each frame until the elapsed time has
            // unwound to 0.
            UnityEngine.Camera.main.projectionMatrix = this.originalProjection;
        }
    }

    public void transportTank()
    {
        // Integer Random.Range excludes its upper bound, so any index from 0 to length - 1 can
        // come up.
        AStarNode node = ((AStarNode)this.walkableMap[UnityEngine.Random.Range(0, this.walkableMap.length)]);

        // Node (40, 20) with mapScaled 2 lands at world x 20, z 10; the height is kept.
        tank.transform.position = new Vector3((float)(node.x / this.mapScaled), this.tank.transform.position.y, (float)(node.y / this.mapScaled));
        ((UnityEngine.AudioSource) this.GetComponent(typeof(UnityEngine.AudioSource))).PlayOneShot(this.transportSuccessSound);

        UnityEngine.Object.Instantiate(this.arrivalEffect, new UnityEngine.Vector3(this.tank.transform.position.x, (this.tank.transform.position.y - 2), this.tank.transform.position.z), UnityEngine.Quaternion.Euler(270, 0, 0));

    }

    public void Update()
    {
        if (this.inside)
        {
            if (! this.enableEffect)
            {
                this.enableEffect = true;
                this.blur.enabled = true;
            }
            // Blur gains 4 per second: after 0.5 s, iterations is 2 and spread is 0.6 - 0.5 = 0.1.
            this.blurAmt += (Time.deltaTime * 4);
            this.blur.iterations = ((int)this.blurAmt);
            this.blur.blurSpread = (float)(0.6f - (this.blurAmt * 0.25f));
            this.p = this.originalProjection;
            // Growth scales with elapsed + 0.3, so it speeds up. SmoothStep clamps its fraction,
            // so viewScale eases from 1 to maxViewScale and holds once elapsed reaches
            // transportTriggerTime.
            this.transportElapsedTime += (Time.deltaTime * (this.transportElapsedTime + 0.3f));
            this.viewScale = UnityEngine.Mathf.SmoothStep(1, (float)this.maxViewScale, (float)(this.transportElapsedTime / this.transportTriggerTime));
            // The projection is rebuilt from the saved matrix each frame, not compounded; scaling
            // y stretches the image vertically by viewScale.
            UnityEngine.Camera.main.projectionMatrix = (UnityEngine.Matrix4x4.Scale(new UnityEngine.Vector3(1, (float)this.viewScale, 1)) * this.p);
        }
        else if (this.transportElapsedTime > 0)
        {
            this.p = this.originalProjection;
            // Unwinding runs at a fixed 4 per second, for both time and blur.
            this.transportElapsedTime -= (Time.deltaTime * 4);
            this.viewScale = UnityEngine.Mathf.SmoothStep(1, (float)this.maxViewScale, (float)(this.transportElapsedTime / this.transportTriggerTime));
            this.blurAmt -= Time.deltaTime * 4;
            this.blur.iterations =((int) this.blurAmt);
            this.blur.blurSpread = (float)(0.6f - (this.blurAmt * 0.25f));
            UnityEngine.Camera.main.projectionMatrix = (UnityEngine.Matrix4x4.Scale(new UnityEngine.Vector3(1, (float)this.viewScale, 1)) * this.p);
        }
        else if (this.enableEffect)
        {
            // Blur is switched off and reset only once the zoom has fully unwound.
            this.enableEffect = false;
            this.blur.enabled = false;
            this.blurAmt = 0.0f;
        }
    }

}
