using UnityEngine;

/// <summary>
/// Weapon slot 1 of an RTS unit. AI.Shoot broadcasts Fire_wp1 with its target, and this fires the
/// projectile prefab from the weapon's position at it.
/// </summary>
[System.Serializable]
public class Weapon : MonoBehaviour {
	public GameObject projectile;

	public void Fire_wp1 (Transform target) {
		GameObject shell = (GameObject)Instantiate(projectile, transform.position, Quaternion.LookRotation(target.position - transform.position));
		// Stops the shell from hitting the unit that fired it.
		Physics.IgnoreCollision(shell.collider, collider);
	}
}
