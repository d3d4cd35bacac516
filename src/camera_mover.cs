/*
 * Moves and orbits the camera from input axes on each physics step. Panning and zooming push the
 * rigidbody with forces along the camera's up, right and forward directions. Rotation orbits the
 * point the camera looks at, found by a raycast against mask, or the last point found when the ray
 * misses.
 */
using UnityEngine;

public class camera_mover : MonoBehaviour {
	public int speed = 10;
	public int rotspeed = 40;
	public int maxdist = 400;
	public LayerMask mask;
	private float horiz = 0;
	private float vert = 0;
	private float zoom = 0;
	private float roty = 0;
	private float rotx = 0;
	private RaycastHit hit;
	private RaycastHit prehit;

	public void FixedUpdate() {
		vert = Input.GetAxis("Vertical");
		horiz = Input.GetAxis("Horizontal");
		zoom = Input.GetAxis("Zoom");
		rotx = Input.GetAxis("Rotatex");
		roty = Input.GetAxis("Rotatey");
		if(horiz != 0 || vert != 0 || zoom != 0) {
			Vector3 cord = transform.TransformDirection(Vector3.up);
			// Zeroing y keeps panning level with the ground, so a tilted camera does not climb or
			// sink while panning.
			cord.y = 0;
			cord = cord.normalized;
			Vector3 cord2 = transform.TransformDirection(Vector3.right);
			cord2.y = 0;
			cord2 = cord2.normalized;
			Vector3 cord3 = transform.TransformDirection(Vector3.forward);
			cord3 = cord3.normalized;
			rigidbody.AddForce(cord2 * Time.deltaTime * horiz * speed);
			rigidbody.AddForce(cord * Time.deltaTime * vert * speed);
			// Above the maxdist height, only positive zoom along the view direction is still
			// applied.
			if( transform.position.y <= maxdist || zoom > 0 ) rigidbody.AddForce(cord3 * Time.deltaTime * zoom * speed);
		}
		if(rotx != 0 || roty != 0) {
			Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit, 1500, mask);
			// On a miss the hit point comes back as zero, so the pivot from the last good hit is
			// reused.
			if(hit.point != Vector3.zero) {
				transform.RotateAround(hit.point, Vector3.up, rotspeed * Time.deltaTime * rotx);
				transform.RotateAround(hit.point, transform.TransformDirection(Vector3.right), rotspeed * Time.deltaTime * roty);
				prehit = hit;
			} else {
				transform.RotateAround(prehit.point, Vector3.up, rotspeed * Time.deltaTime * rotx);
				transform.RotateAround(prehit.point, transform.TransformDirection(Vector3.right), rotspeed * Time.deltaTime * roty);
			}
		}
	}
}
