/*
 * Keeps the selected units in gos and keeps each one's sel_cont.selected flag in step with it.
 * Update tracks a drag rectangle in GUI space, with y measured from the top. On release it either
 * box-selects through select() or picks a single object by raycast. Right-click or left-ctrl-click
 * sends every selected unit along a path to its own grid slot from calcpos. Right-ctrl-click on a
 * Tag object makes it the attack target, and OnGUI draws the box while dragging.
 */
using System.Collections.Generic;
using UnityEngine;

public class selecter : MonoBehaviour {
	private bool drag = false;
	public Rect sel;
	public string Tag = "House";
	public string Tag2 = "Building";
	private Vector3 mouse;
	private Vector3 premouse;
	
	public LayerMask mask_create;
	private Ray ray;
	public GameObject waypoint;
	public GameObject wp;
	public int acuracy = 5;
	private RaycastHit hit;
	public AI_path pathfinder;
	
	public float margin = 4;
	public int groupwidth = 5;
	public bool uselimit = true;
	public float groupscale = 5;
	
	public GameObject[] gos;
	
	public bool selbuilding = false;
	
	public void Update () {
		
		mouse = Input.mousePosition;
		
		// The rectangle is resized only while the button is held and the mouse has moved; its
		// height uses the flipped y to match GUI space.
		if(Input.GetKey("mouse 0") && premouse != mouse) {
			sel.width = mouse.x - sel.x;
			sel.height = Screen.height - mouse.y - sel.y;
		}
		
		if(Input.GetKeyUp("mouse 0") && !Input.GetKey("left ctrl") && !Input.GetKey("right ctrl") && drag){
			drag = false;
			// A box under 5 pixels in both directions counts as a click, not a drag.
			if(sel.width > 5 || sel.height > 5 || sel.height < -5 || sel.width < -5) select();
			else {
				ray  = Camera.main.ScreenPointToRay(mouse);
				if(Physics.Raycast (ray, out hit, 700)) {
					if(hit.transform.gameObject.tag == Tag) {
						if(!Input.GetKey("left shift")) {
							//deselectiert alte GOs
							for(var i=0;i<gos.Length;i++) {
								if(gos[i]) gos[i].GetComponent<sel_cont>().selected = false;
							}
							//selectiert neues
							gos = new GameObject[] { hit.transform.gameObject };
							gos[0].GetComponent<sel_cont>().selected = true;
						} else {
							//add
							var bufgos = new List<GameObject>(gos);
							if(!bufgos.Contains(hit.transform.gameObject)) bufgos.Add(hit.transform.gameObject);
							hit.transform.gameObject.GetComponent<sel_cont>().selected = true;
							gos = bufgos.ToArray();
						}
					} else if(hit.transform.gameObject.tag != Tag2) {
						for(var j=0;j<gos.Length;j++) {
							if(gos[j]) gos[j].GetComponent<sel_cont>().selected = false;
						}
						var bufgos = new List<GameObject>();
						gos = bufgos.ToArray();
					}
				}
			}
		}
		
		//WP erstellen
		if((Input.GetKeyDown("mouse 0") && Input.GetKey("left ctrl")) || Input.GetKeyDown("mouse 1")) {
			if(gos.Length > 0) {
				ray  = Camera.main.ScreenPointToRay(mouse);
				if(Physics.Raycast (ray, out hit, 1500,mask_create)) {
					// ii starts at 1 and still advances for destroyed units, so each unit's slot
					// depends only on its index in gos.
					var ii = 0;
					foreach(GameObject GO in gos) {
						ii++;
						if(!GO) continue;
						Vector3 pos = calcpos(hit.point, ii, groupwidth, groupscale, gos.Length);
						// Holding q turns the move into an attack-walk; either way the path runs
						// from the unit's current position to its slot.
						if(Input.GetKey("q")) {
							GO.GetComponent<AI>().command = "AtackWalk";
							GO.GetComponent<AI_path>().StartCoroutine(GO.GetComponent<AI_path>().startFind(GO.transform.position,pos,margin));			
						} else {
							GO.GetComponent<AI>().command = "Walk";
							GO.GetComponent<AI_path>().StartCoroutine(GO.GetComponent<AI_path>().startFind(GO.transform.position,pos,margin));
						}
					}
				}
			}
		}
		
		//Go jagen
		if(Input.GetKeyDown("mouse 0") && Input.GetKey("right ctrl") && gos.Length > 0) {
			ray  = Camera.main.ScreenPointToRay(mouse);
			if(Physics.Raycast (ray, out hit, 700)) {
				if(hit.transform.gameObject.tag == Tag) {
					foreach(GameObject GO2 in gos) {
						if(!GO2) continue;
						GO2.GetComponent<AI>().command = "Atack";
						GO2.GetComponent<AI>().target = hit.transform;
					}
				}
			}
		}
		
		// With uselimit on, a press in the bottom 256 pixels never starts a drag.
		if(mouse.y < 256 && uselimit) premouse = mouse;
		else {
			if(Input.GetKeyDown("mouse 0")) {
				drag = true;
				sel.x = mouse.x;
				sel.y = Screen.height - mouse.y;
				sel.width = 0;
				sel.height = 0;
			}
			if(mouse != premouse) premouse = mouse;	
		}
		
	}
	
	public void OnGUI () {
		if(drag){
			if(sel.width > 5 || sel.height > 5 || sel.height < -5 || sel.width < -5) GUI.Box (sel, "");
		}
	}
	

	public void select() {
		List<GameObject> bufgos2;
		if(!Input.GetKey("left shift")) {
			//deselectiert alte GOs
			for(int j=0;j<gos.Length;j++) {
				if(gos[j]) gos[j].GetComponent<sel_cont>().selected = false;
			}
			// gos is reused as the list of every Tag object to test; the new selection is built in
			// bufgos2 and written back at the end.
			gos = GameObject.FindGameObjectsWithTag(Tag);
			bufgos2 = new List<GameObject>();
		} else {
			//add
			bufgos2 = new List<GameObject>(gos);
			gos = GameObject.FindGameObjectsWithTag(Tag);
			
		}
		bool overb = false;
		// Once a Building lies inside the box, overb skips every later object, so the selection
		// becomes that one building, dropping any infantry gathered before it.
		for(int i=0;i<gos.Length;i++) {
			if(overb == true) continue;
			Vector3 pos = camera.WorldToScreenPoint(gos[i].transform.position);
				pos.y = Screen.height - pos.y;
			
			if(sel.Contains(pos)){
				if(gos[i].GetComponent<sel_cont>().type == "Infantery") {
					if(!bufgos2.Contains(gos[i])) bufgos2.Add(gos[i]);
					gos[i].GetComponent<sel_cont>().selected = true;
				} else if(gos[i].GetComponent<sel_cont>().type == "Building") {
					overb = true;
					for(int j=0;j<bufgos2.Count;j++) bufgos2[j].GetComponent<sel_cont>().selected = false;
					bufgos2.Clear();
					bufgos2.Add(gos[i]);
					gos[i].GetComponent<sel_cont>().selected = true;
					
				}
			}
			
		}
		gos = bufgos2.ToArray();
	}
	
	/// <summary>
	/// Places unit i on rows of w slots spaced s apart, with the rows stepping back in z. With w=5,
	/// i=5 gives posy=Floor(4.9/5)=0 and posx=5, the last slot of row 0. i=6 gives posy=1 and
	/// posx=1, so x shifts by -12.5+5=-7.5 and z by -5. A single unit goes straight to hitpos.
	/// </summary>
	public Vector3 calcpos(Vector3 hitpos, int i, float w, float s, int l) {
		if(l == 1) return hitpos;
		float posy = Mathf.Floor((i-0.1f)/w);
		float posx = i - w * posy;
		Vector3 pos = hit.point;
			pos.x = pos.x - w/2 * s + s * posx;
		pos.z = pos.z - s * posy;
		return pos;
	}
	
}
