/*
 * Requests a path from this object to end when it starts. Two buttons request it again on demand:
 * Calc uses AI_pathfinding.NewPath, and Calc2 uses AI_path.startFind with margin 1.
 */
using UnityEngine;

public class tester : MonoBehaviour {
	public Transform end;
	
	public void Start () {
		GetComponent<AI_pathfinding>().StartCoroutine(GetComponent<AI_pathfinding>().NewPath(transform.position,end.position));	
	}
	
	public void OnGUI() {
		if(GUI.Button(new Rect(5,5,100,20),"Calc")) GetComponent<AI_pathfinding>().StartCoroutine(GetComponent<AI_pathfinding>().NewPath(transform.position,end.position));
		if(GUI.Button(new Rect(110,5,100,20),"Calc2")) GetComponent<AI_path>().StartCoroutine(GetComponent<AI_path>().startFind(transform.position,end.position,1));
	}
}
