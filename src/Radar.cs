/*
 * Draws a minimap in the side panel: a background, then a blip for each tagged object, placed by
 * its distance and bearing from the CameraManage object and turned with that object's heading.
 * Later draw calls land on top, so turrets cover enemies, which cover the center blip.
 */
using UnityEngine;
[System.Serializable]
public class Radar : MonoBehaviour {
	
	   public Texture recognizerBlip;
	   public Texture destroyerBlip;
	   public Texture turretBlip;
	   public Texture centerBlip;
	   public Texture energyBlip;
	   public Texture energyDimBlip;
	   public Texture transportBlip;
	
	public Texture radarBG;
	
	public Transform centerObject;
	
	public float mapScale = 0.4f;
	public Vector2 mapCenter =  new Vector2(0,0);
	
	public float maxDist = 200;
	private EnergyBoost tmpEB;
	
	
	public void Start ()
	{
		centerObject = GameObject.Find("CameraManage").transform;
	}
	
	
	
	
	public void OnGUI(){
		
		// Moves the GUI origin to the side panel's horizontal center at height 300, and scales the
		// 64-unit radar horizontally to the panel width minus 4.
		GUI.matrix = Matrix4x4.TRS(new Vector3(ScreenInfo.viewWidth + ScreenInfo.sideWidth*0.5f, 300,1),Quaternion.identity,new Vector3((ScreenInfo.sideWidth - 4)/64,300/64,1));	
		GUI.DrawTexture(new Rect(mapCenter.x-32, mapCenter.y-32, 64, 64),radarBG);
			
	
		this.DrawBlipsFor("Energy",energyBlip);
		this.DrawBlipsFor("Transport",transportBlip);
		this.drawBlip(centerObject.gameObject,centerBlip,4);
		this.DrawBlipsFor("Enemy",recognizerBlip);
		this.DrawBlipsFor("Turret",turretBlip);
		
	}
	
	private void DrawBlipsFor(string tagName, Texture blipTexture){
		
		
		GameObject[] gos = GameObject.FindGameObjectsWithTag(tagName);
		foreach (GameObject go in gos) {
			// The texture is picked per object and written back into blipTexture. An enemy whose
			// name contains neither word keeps the texture picked for the one before it.
			if(tagName == "Energy"){
				tmpEB = (EnergyBoost)go.GetComponent(typeof(EnergyBoost));
				if(tmpEB.isChargable){
					blipTexture =  energyBlip;
				}else{
					blipTexture =  energyDimBlip;
				}
			}
			if(tagName == "Enemy"){
				if(go.name.Contains("Destroyer")){
					blipTexture = destroyerBlip;
				}
				if(go.name.Contains("Recognizer")){
					blipTexture = recognizerBlip;
				}
			}
			
			
			
			this.drawBlip(go,blipTexture,2);
			
		}
		
		
		
	}
	
	
	private void drawBlip(GameObject go, Texture aTexture, int size){
		
		Vector3 centerV3 = centerObject.position;
		
		
		float curDist= Vector3.Distance(centerV3,go.transform.position);
		float dx = (centerV3.x - go.transform.position.x);
		float dz = (centerV3.z - go.transform.position.z);
		// The bearing in degrees is shifted by 270 and taken relative to the center object's yaw,
		// so the radar turns as that object turns.
		float dAngle = Mathf.Atan2(dx,dz) * Mathf.Rad2Deg - 270 - centerObject.eulerAngles.y;	
		
		// Converts the polar position back to radar offsets. An object 50 units away at the
		// default mapScale of 0.4 lands 20 units from mapCenter, with the blip's top-left corner
		// at that point.
		float dxBlip = (curDist * Mathf.Cos(dAngle*Mathf.Deg2Rad));
		float dyBlip = (curDist * Mathf.Sin(dAngle*Mathf.Deg2Rad));
		
		
		
		dxBlip *= this.mapScale;
		dyBlip *= this.mapScale;
		
		
		// Objects beyond maxDist, or beyond the background's edge 32 radar units out (80 units at
		// the default scale), are skipped.
		if(curDist<=this.maxDist && curDist*this.mapScale<=32){
		GUI.DrawTexture(new Rect(this.mapCenter.x + dxBlip,this.mapCenter.y +dyBlip, size,size), aTexture); 
		}
	}
	
	
	
}
