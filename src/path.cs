/*
 * Holds a path's waypoints, a split count and a completion flag.
 */
using UnityEngine;

[System.Serializable]
public class path
{
	public bool complete = false;
	public Vector3[] points = null;
	public int splits = 0;
	
	public path(Vector3[] p, int s)
	{
		points = p;
		splits = s;
	}
}
