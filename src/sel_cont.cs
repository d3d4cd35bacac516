/*
 * Keeps a projector 100 units above this object while it is selected, and destroys it on
 * deselection.
 */
using UnityEngine;


[System.Serializable]
public class sel_cont : MonoBehaviour {
	
	public bool selected =false;
	public GameObject projpre;
	public GameObject proj;
	 public  string type = "Infantery";
	
	public GUISkin gskin;
	
	public Vector3 waypoint;


	 // Update is called once per frame
	 public void LateUpdate () {
		if(selected && !proj){
			// Projector size is the collider's x-z diagonal plus 2, so bounds of 3 by 4 give 7.
			proj  = (GameObject)Instantiate(projpre);
			((Projector)proj.GetComponent(typeof(Projector))).orthographicSize = new Vector2(this.collider.bounds.size.x,this.collider.bounds.size.z).magnitude+2 ;
		}
		if(selected){
			proj.transform.position = this.transform.position + new Vector3(0, 100, 0);			
		}else{
			if(proj) Destroy(proj);	
		}
	}

	
}
