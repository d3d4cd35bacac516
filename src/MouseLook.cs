using UnityEngine;

/// <summary>
/// Turns the object it sits on (the tank's camera rig) about its yaw with the mouse. FadeScript
/// switches it off while the screen is faded out.
/// </summary>
[System.Serializable]
public class MouseLook : MonoBehaviour
{
	public static bool mouseEnabled = true;
	public float sensitivityX = 15.0f;

	public void Update ()
	{
		if (mouseEnabled)
			transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX, 0);
	}
}
