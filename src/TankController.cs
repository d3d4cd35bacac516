/*
 * Drives the player tank: keyboard axes push its rigidbody and turn it, and a mouse click fires
 * the cannon once it has recharged and shots remain. Touching an Energy trigger hands the tank to
 * that pad's EnergyBoost for charging, and leaving it stops the charge; the stored energyStation
 * is reused by stopCharge and the ammo bar. A projectile hit sets the level-complete flag, freezes
 * movement, empties the gun and disables every enemy RecognizerScript. OnGUI draws the HUD, the
 * ammo pips and a small tank icon.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class TankController : MonoBehaviour
{
	/// <summary>
	/// Static flags shared with other scripts; Start resets isHidden and isEnergizing because
	/// statics persist across scene loads.
	/// </summary>
	public static bool isHidden = false;
	public static GameObject onEnergyPad = null;
	public static  bool isEnergizing = false;
	
	public  float speed = 10.0f;//current vertical speed
	public  float rotationSpeed = 10.0f;//current rotation speed	
	public  float horizontalSpeed = 2,verticalSpeed = 2;
	private  float yPos;
	
	private  Camera view; // the camera we will use to unproject the mouse position
	public Texture2D targetHUD;
	public double cannonPower = 1.0f;
	public double shotsRemaining = 5f;
	public double cannonPowerEase = 0.15f;
	public GameObject projectile;
	private Camera cam;
	private GameObject muzzleFireObject;
	private EnergyBoost energyStation;
	private bool isStuck = false; //player hit by enemy shot and is disabled
	public Texture sideBarTexture;
	public Texture tankBodyTexture;
	public Texture tankTurretTexture;
	public Texture tankAngle1;
	public GameObject cameraContainer;
	public GUIStyle labelStyle;
	public AudioClip tankShotSound;
	public AudioClip tankCollisionSound;
	public AudioClip tankDeathSound;
	public AudioClip emptyEnergy;
	AudioSource tankShootAudio;
	public Texture2D pipsOn, pipsOff;
	GameObject tankTurret;

	public float tankGUIWidth = 120;
	public float tankGUIInsetX = 150;	
	public float tankGUIInsetY = 150;
	private float _lastBlinkTime = 0f;
	public float ammoWidth; //Will be set based on res
	public float ammoHeightRatio; //ratio based on texture being 446x66
	public float ammoScale = .43f;
	
	public bool getStuck(){return isStuck;}
	
	public void  Start (){
		isHidden = false;
		isEnergizing = false;
		view = Camera.main;
		yPos = transform.position.y;
		cam = (Camera) GetComponentInChildren(typeof(Camera));
		muzzleFireObject = GameObject.Find("muzzleFireObject");
		tankTurret = GameObject.Find("Tank_Turret");
		foreach(AudioSource source in GetComponentsInChildren(typeof(AudioSource)))
		{	
			// The child AudioSource without a clip plays one-shot sounds; if several lack one, the
			// last found is kept.
			if(source.clip == null)
			{
				tankShootAudio = source;
			}
		}	
		// HUD sizes per build; ammoXpos and ammoYpos are fractions of the view width and screen
		// height.
		if(GameManager.isPCBuild){
			tankGUIWidth = 120;
			tankGUIInsetX = 142;
			tankGUIInsetY = 30;
			ammoWidth = 67;
			ammoHeightRatio = .147f;
			ammoScale = .415f;
			ammoYpos = .0185f;
			ammoXpos = .03f;

		} else {
			tankGUIWidth = 96;
			tankGUIInsetX = 110;
			tankGUIInsetY = 23;
			ammoWidth = 46;
			ammoHeightRatio = .147f;
			ammoScale = .4f;
			ammoYpos = .02f;
			ammoXpos = .03f;
		}
			
		

	}

	public void destroyTank(){
		
	}
	
	public void OnCollisionEnter ( Collision collision  ){
		if(collision.gameObject.tag == "Wall"){
			audio.PlayOneShot(tankCollisionSound);
			return;
		}
		else if(collision.gameObject.tag == "Projectile"
			){
			Debug.Log(LevelManager.levelComplete + " is the completion status");
			// The first projectile hit sets the flag, so any later hit in the same level returns
			// here and the death sequence runs at most once.
			if(LevelManager.levelComplete){
				return;
			} else {
				LevelManager.levelComplete = true;
			}
			if(isStuck)
			{
				return;
			}
			isStuck = true;
			this.emptyGun();
			audio.PlayOneShot(tankCollisionSound);
			handleShotDeath();
		}
	}
	
	public void  OnTriggerEnter ( Collider other  ){
		
		if(other.gameObject.tag == "Energy")
		{ 
			
			energyStation = (EnergyBoost)other.gameObject.GetComponent(typeof(EnergyBoost));
			// A pad that cannot charge only plays the empty sound, leaving isEnergizing false.
			if(energyStation.isChargable){
				isEnergizing = true;
				onEnergyPad = other.gameObject;
				energyStation.charge(this);
			} else {
				audio.PlayOneShot(emptyEnergy);
			}
				
		}
	}

	public void setStuck(bool value){
		isStuck = value;
	}

	public void  OnTriggerExit ( Collider other  ){
		
		if(other.gameObject.tag == "Energy")
		{
			// Relies on energyStation having been set by OnTriggerEnter.
			stopCharge();
			onEnergyPad = null;
			
		}
	}
	
	public void stopCharge(){
		isEnergizing = false;
		energyStation.stopCharge();
	}
	
	public void  Update (){
		// Paused: skips input and cannon recharge.
		if(Time.timeScale == 0)
			return;
		
		float deltaTime = Time.deltaTime;

		float forwardSpeed = Input.GetAxis("Vertical") * speed;
		float turnSpeed = Input.GetAxis("Horizontal") * rotationSpeed;

		// Normalize movement to per-second instead of per-frame
		forwardSpeed *= Time.deltaTime;
		turnSpeed *= Time.deltaTime;

		//move only if not stuck
		if(!isStuck){
		// Push along the local z-axis
		rigidbody.AddRelativeForce(0, 0, forwardSpeed);

		// Rotate around local y-axis
		transform.Rotate(0, turnSpeed, 0);
		}

		// Each frame closes cannonPowerEase of the gap to 1: from 0 with 0.15 it reaches 0.15,
		// then 0.2775, and after 23 frames passes 0.975 and snaps to exactly 1.
		cannonPower -= (cannonPower - 1f) * cannonPowerEase;
		if(cannonPower > 0.975f)
			cannonPower = 1;
		// Engine pitch eases toward 0.25 plus squared speed over 34; at a squared speed of 34 the
		// target is 1.25.
		this.audio.pitch = Mathf.Lerp(this.audio.pitch, this.rigidbody.velocity.sqrMagnitude/34+0.25f,Time.deltaTime*2);
	}
	
	public void  handleShotDeath (){
		tankShootAudio.PlayOneShot(tankDeathSound);
		// Every object tagged Enemy has its RecognizerScript disabled.
		GameManager.handleDeath(1);
		GameObject[] obs = GameObject.FindGameObjectsWithTag("Enemy");
		RecognizerScript botControl = null;
	
		foreach(GameObject g in obs)	
		{
			botControl = g.GetComponent(typeof(RecognizerScript)) as RecognizerScript;
			botControl.enabled = false;
		}
	}
	
	public void  OnMouseDown (){
		if(Time.timeScale == 0)
			return;
		
		this.shootCannon();
	}
	
	
	
	private void  shootCannon (){
		// Fires only at exactly 1, which the snap in Update guarantees once recharged.
		if(cannonPower == 1){

			if(shotsRemaining < 1)
				tankShootAudio.PlayOneShot(emptyEnergy);
			else {
				tankShootAudio.PlayOneShot(tankShotSound);
				cannonPower = 0;
				shotsRemaining--;
				
				// Spawned at the muzzle, facing where the tank camera looks.
				GameObject g = ((GameObject)(UnityEngine.Object.Instantiate(projectile, muzzleFireObject.transform.position, cam.transform.rotation)));


				tankTurret.animation.Rewind();
				Camera.main.animation.Rewind();
				tankTurret.animation.Play("TankFire");
				if(UnityEngine.Random.value > 0.5f)
					Camera.main.animation.Play("Camerashake_A");
				else
					Camera.main.animation.Play("Camerashake_B");

				// The shot ignores the tank's collider, then is shifted 0.75 units to its own
				// left.
				Physics.IgnoreCollision(g.collider, this.collider);
				g.transform.Translate(Vector3.left * 0.75f, Space.Self);
				LevelStats.registerShot();
			}
		}
	}

	public float ammoYpos = .0f;
	public float ammoXpos = .0f;	
	float _chargePercent = 0f;
	float shotPercent = 0f;
	float _pipsOnPos = 0f;
	public bool ammoIsBlinking = false;
	int _blinkCount = 0;
	int _blink = 0;

	public void emptyGun(){
		this.shotsRemaining = 0;
	}
	
	public void  OnGUI (){
		if(isHidden)	
			return;
		GUI.DrawTexture(new Rect(0, 0,ScreenInfo.viewWidth,Screen.height), targetHUD);
		drawPlayerAmmo();
		Rect tankRect = new Rect(ScreenInfo.viewWidth - tankGUIInsetX, tankGUIInsetY, tankGUIWidth, tankGUIWidth);
		GUI.DrawTexture(tankRect, tankAngle1);
		GUI.DrawTexture(tankRect, tankTurretTexture);
		// Rotates everything drawn afterwards about the icon's centre by the negative
		// camera-container yaw, so only the body turns; the turret was drawn unrotated.
		GUIUtility.RotateAroundPivot(cameraContainer.transform.localRotation.eulerAngles.y*-1, new Vector2(ScreenInfo.viewWidth - (tankGUIInsetX -  (tankGUIWidth/2)) , tankGUIInsetY + tankGUIWidth/2));
		GUI.DrawTexture(tankRect, tankBodyTexture);
	}
	
	public void  drawPlayerAmmo ()
	{
		// Five pips share the bar, so each is one fifth of the scaled width.
		ammoWidth = ScreenInfo.viewWidth*ammoScale/5;
		float height = Screen.height*ammoScale*ammoHeightRatio;
		float ypos = Screen.height*ammoYpos;
		float xpos = ScreenInfo.viewWidth*ammoXpos;
		if(isEnergizing)
			shotPercent = energyStation.chargePercent;
		else
			shotPercent = 0;
		GUI.BeginGroup(new Rect(xpos, ypos, ammoWidth*5, height));
		GUI.DrawTexture(new Rect(0, 0, ammoWidth*5, height), pipsOff);
		GUI.EndGroup();
		
		// Lit width covers whole shots plus the charging fraction, minus one pip while blinking: 3
		// shots, pip 40, charge 0.5 gives 140. The group clips the full-width pipsOn texture to
		// that width.
		_pipsOnPos = (float)((shotsRemaining - _blink)*ammoWidth + ammoWidth*shotPercent);
		GUI.BeginGroup(new Rect(xpos, ypos, _pipsOnPos, height));
		GUI.DrawTexture(new Rect(0, 0, ammoWidth*5, height), pipsOn);
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Toggles _blink every 0.1 s for one second, then cancels every Invoke on this behaviour and
	/// leaves _blink at 0.
	/// </summary>
	public IEnumerator startBlinkAmmo (){
		
		InvokeRepeating("blinkAmmo", 0.1f, 0.1f);
		ammoIsBlinking = true;
		yield return new WaitForSeconds(1);
		ammoIsBlinking = false;
		CancelInvoke();
		_blink = 0;
		yield break;
	}
	
	public void  blinkAmmo ()
	{
		if(_blink == 0)
			_blink = 1;
		else
			_blink = 0;
	}
}
