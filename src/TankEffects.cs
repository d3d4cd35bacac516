using UnityEngine;
using System;

[Serializable]
public class TankEffects : MonoBehaviour
{

	private GlowEffect glow;
	private NoiseEffect noise;
	private  bool goingOn = false;
	private bool enab = true;


	// Use this for initialization
	public void Start ()
	{
		glow = (GlowEffect) GetComponentInChildren(typeof(GlowEffect));
	}

	
	// Update is called once per frame
	public void Update ()
	{
		// The G key toggles the glow effect on the tank.
		if ( Input.GetKeyDown (KeyCode.G) ) {
			enab = !enab;
			glow.enabled = enab;
			Debug.Log("GOT A G" + Time.time + "    " + glow.enabled);
		}
	}
}
