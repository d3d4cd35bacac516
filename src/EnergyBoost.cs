/*
 * Feeds shots from an energy pad to a TankController. charge starts a repeating addShot timer that
 * adds one shot each time enough charge time builds up, until five pad charges are spent. The pad
 * then goes dark, and Update regrows its light range; when the range is full again, the charges
 * are restored and feeding resumes for a tank still on the pad.
 */
using System;
using UnityEngine;

[Serializable]
public class EnergyBoost : MonoBehaviour {
	
	//VARIABLES
	TankController tankController;
	double charges = 5;
	public bool isChargable = true;
	Light chargeLight;
	double fullyCharged;
	public Color chargedColor;
	public Color emptyColor;
	LensFlare lightFlare;
	public AudioClip energyDepletedSound;
	public AudioClip gunRampSound;
	
	public float chargePercent=0.0f;
	public float chargeTime = 1.5f;
	private float _currentChargeTime=0.0f;
 
	
	private float _chargeStep=0.05f;
	
	public void Start () 
	{
		chargeLight = (Light)GetComponentInChildren(typeof(Light));
		lightFlare = (LensFlare)GetComponentInChildren(typeof(LensFlare));
		// The light's starting range is the reference for a full pad; addShot shrinks the range in
		// step with charges left.
		fullyCharged = chargeLight.range;
	}
	
	public void Update () 
	{
		if(!isChargable)
		{
			// Range rises toward full by 0.1% of the remaining gap each frame, so it slows as it
			// nears full.
			chargeLight.range -= (float) (chargeLight.range - fullyCharged) *  0.001f;
			if(fullyCharged - chargeLight.range < .15f)
			{
				chargeLight.range = (float) fullyCharged;
				isChargable = true;
				if(lightFlare) lightFlare.enabled = true;
				if(chargeLight) chargeLight.enabled = true;
				charges = 5;
				// Needs a tank that charged here before and is still on this pad; that tank is
				// refilled only while it has fewer than five shots.
				if(tankController && TankController.onEnergyPad == gameObject)
				{
					audio.Play();
					if(tankController.shotsRemaining < 5)
					{
						TankController.isEnergizing = true;
						InvokeRepeating("addShot", _chargeStep, _chargeStep);
					}
				}
				renderer.material.color = chargedColor;
			}
		}
	}
	
	
	
	public void charge(TankController controller)
	{
		tankController = controller;
		audio.Play();
		// Dropping any running timer first keeps two addShot timers from stacking.
		CancelInvoke();
		InvokeRepeating("addShot", _chargeStep, _chargeStep);
	}
	
	
	public void  addShot ()
	{
		
		// Charge time only builds while the tank has room for a shot and its ammo display isn't
		// blinking.
		if(!tankController.ammoIsBlinking && tankController.shotsRemaining < 5 )
		{
			_currentChargeTime += _chargeStep;
			chargePercent = _currentChargeTime / chargeTime;
		}
		
		// With a 0.05 s step and 1.5 s charge time, the percent passes 1.0 after about 30 steps.
		if(charges > 0 && tankController.shotsRemaining < 5 && chargePercent > 1.0f)
		{
			tankController.shotsRemaining += 1;
			charges -= 1;
			tankController.StartCoroutine(tankController.startBlinkAmmo());
			_currentChargeTime = 0;
			chargePercent = 0;
			audio.PlayOneShot(gunRampSound);
		}
					
		if(charges == 0)
		{
			_currentChargeTime = 0;
			chargePercent = 0;
			isChargable = false;
			chargeLight.enabled = false;
			tankController.stopCharge();
			startRecharge();
			stopCharge();
			audio.PlayOneShot(energyDepletedSound);
			renderer.material.color = emptyColor;
		}
		// Charges is a double, so 3 charges left gives 60% of the full range, and 0 charges gives
		// a range of 0.
		chargeLight.range = (float) (fullyCharged * (charges / 5));
	}
	
	public void startRecharge()
	{
	}
	
	public void stopCharge()
	{
		_currentChargeTime = 0;
		chargePercent = 0;
		audio.Stop();
		CancelInvoke();
	}

	public void Main () 
	{
	
	}
}
