/*
 * Parents this object to the main camera just in front of it, toggles its renderer every 0.2
 * seconds for one second, then destroys it.
 */
using UnityEngine;
using System.Collections;

public class DeathAnim : MonoBehaviour {
	
	// Use this for initialization
	public void Start () {
		StartCoroutine(startDeathBlink());
		transform.parent = Camera.main.transform;
		transform.localPosition = new Vector3(0,0,0.145f);
		transform.localRotation = Quaternion.Euler(270,0,0);
	}
	
	public IEnumerator startDeathBlink() {
		InvokeRepeating("blinkRed",0,0.2f);
		yield return new WaitForSeconds(1);
		CancelInvoke();
		Destroy(gameObject);
	}
	
	public void blinkRed() {
		renderer.enabled = !(renderer.enabled);
	}
}
