/*
 * Builds a list of waypoints from a start position to a target by steering around obstacles on the
 * layers in mask. findPath casts a ray along each segment. When the ray is blocked, findpoint
 * takes four corners around the nearest hit object's collider bounds and picks one to head for,
 * and findPath then recurses from that corner. startFind clears the shared points list and runs
 * the whole recursive search before its first yield. Then, one frame later, it hands the points as
 * a Vector3[] to the AI component and calls FindPoint(0). Awake must run first, because findpoint,
 * Update and OnDrawGizmos all use the arrays it creates.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class AI_path : MonoBehaviour
{
	/// <summary>
	/// Ordered waypoints stored as boxed Vector3 values; the first entry is the start position and
	/// each later entry is a reached target or a chosen corner.
	/// </summary>
	public Array points = null;
	public float pathlength = 0;
	public bool giz = false;
	public LayerMask mask;
	public float minimumdistance = 3.0f;
	
	/// <summary>
	/// level counts findPath calls across the whole recursion; once it passes maxloops (40),
	/// further calls return without adding points.
	/// </summary>
	private int level = 0;
	private int maxloops = 40;
	public bool debugg = true;
	/// <summary>
	/// Holds the four corner candidates from the latest findpoint call; the list is cleared on each
	/// call and drawn by OnDrawGizmos.
	/// </summary>
	public Array cubep = null;
	
	public IEnumerator startFind (Vector3 fpos, Vector3 pos, float margin)
	{
		// Hides the gizmo drawing while the points list is being rebuilt.
		giz = false;
		points = new Array();
		points.Add(fpos);
		level=0;
		findPath(fpos,pos,margin,Vector3.zero);
		yield return new WaitForEndOfFrame();
		
		giz = true;
		
		Vector3[] array = points.ToBuiltin(typeof(Vector3)) as Vector3[];
		AI ai = GetComponent(typeof(AI)) as AI;
		if(ai != null)
		{
			ai.points = array;
			ai.FindPoint(0);
		}
		yield return null;
	}
	
	public void findPath (Vector3 fpos, Vector3 pos, float margin, Vector3 contwith)
	{
		level++;
		if(level>maxloops) return;
		// Positions within minimumdistance count as reached and pos is not added; with the default
		// of 3, a target 2.5 away ends this branch.
		if(Vector3.Distance(fpos,pos)<minimumdistance)
		{
			// When a detour target has been reached, the search continues toward the saved final
			// target (contwith).
			if(contwith!=Vector3.zero) {
			findPath(fpos,contwith,margin,Vector3.zero);
			}
			return;
		}
		
		RaycastHit[] hits = null;
		Vector3 dir = pos-fpos;
		// The ray length equals the segment length, so obstacles past the target are ignored.
		hits = Physics.RaycastAll(fpos,dir,dir.magnitude,mask);
		
		if(hits.Length==0)
		{
			Debug.DrawLine(fpos,pos,Color.green);
			points.Add(pos);
			// pathlength is cleared, so every clear segment sums the whole path once.
			pathlength = 0;
			for(int i=0;i<points.length-1; i++)
			{
				pathlength += Vector3.Distance((Vector3)points[i],(Vector3)points[i+1]);
			}
			// A detour target reached, the path goes on to the saved final target.
			if(contwith!=Vector3.zero) findPath(pos,contwith,margin,Vector3.zero);
		}
		else
		{
			Debug.DrawLine(fpos,pos,Color.red);
			Array gameobjects = new Array();
			for(int j =0; j<hits.Length;j++)
			gameobjects.Add(hits[j].transform.gameObject);
			
			// The obstacle to avoid is the hit object whose transform position, not its hit point,
			// is closest to fpos.
			float smallestdist = Mathf.Infinity;
			object tg = null ;
			for(int i=0;i<gameobjects.length; i++)
			{
				float d = Vector3.Distance(fpos,(gameobjects[i] as GameObject).transform.position);
				if(d<smallestdist) { smallestdist = d; tg = gameobjects[i]; }
			}
			
			Vector3 pointToMove = findpoint(tg as GameObject,fpos,pos,margin);
			
			// Vector3.zero from findpoint means no usable corner was found, so the search stops
			// here.
			if(pointToMove==Vector3.zero)
			{
				if(debugg)print("Failed");
				return;
			}
			else
			{
				// Vector3.one means findpoint has already recursed through a detour, so nothing
				// more is done at this level.
				if(pointToMove == Vector3.one)
					return;
				else
				{
					points.Add(pointToMove);
					// Continues from the new corner toward the same target and passes contwith
					// along.
					findPath((Vector3)points[points.length-1],pos,margin,contwith);
				}
			}
		}
	}
	
	public Vector3 findpoint(GameObject tg, Vector3 fpos, Vector3 pos, float margin)
	{
		cubep.Clear();
		// Builds the four horizontal corners of the bounds at centre height and pushes each one
		// outward along its diagonal by margin. Example: centre (0,0,0), extents (2,1,1) and
		// margin 1 give a flattened extent of (2,0,1), a normalized direction of (0.894,0,0.447)
		// and a corner at (2.894,0,1.447).
		Vector3 bcenter = tg.collider.bounds.center;
		Vector3 extents = tg.collider.bounds.extents;
		extents.y=0;
		cubep.Add(bcenter+extents+extents.normalized*margin);
		extents = tg.collider.bounds.extents;
		extents.y=0;
		extents.x=-extents.x;
		cubep.Add(bcenter+extents+extents.normalized*margin);
		
		extents = tg.collider.bounds.extents;
		extents.y=0;
		extents.z=-extents.z;
		cubep.Add(bcenter+extents+extents.normalized*margin);
		
		extents = tg.collider.bounds.extents;
		extents.y=0;
		extents.x=-extents.x;
		extents.z=-extents.z;
		cubep.Add(bcenter+extents+extents.normalized*margin);
		
		Array revis = new Array();
		for(int i=0;i<cubep.length;i++)
		{
			// A corner equal to the last waypoint is skipped, and a corner is kept only if a
			// Linecast from fpos to it is clear.
			if((Vector3)cubep[i]!=(Vector3)points[points.length-1])
				if(!Physics.Linecast(fpos,(Vector3)cubep[i],mask))
				{
					Debug.DrawLine(fpos,(Vector3)cubep[i],Color.green);
					Debug.DrawRay(fpos,((Vector3)cubep[i]).normalized*40,Color.red);
					revis.Add(cubep[i]);
				}
				else Debug.DrawLine(fpos,(Vector3)cubep[i],Color.red);
		}
		
		// If no corner is visible, the search detours to a corner whose ray misses the bounds,
		// carrying pos as contwith so the path resumes toward pos afterwards.
		if(revis.length==0)
		{
			Vector3 cpoint = findpossiblepoints(pos,fpos,tg,cubep);
			if(cpoint==Vector3.zero) return Vector3.zero;
			findPath(fpos,cpoint,margin,pos);
			return Vector3.one;
		}
		else
		{
			// Among the visible corners, the one nearest the final target pos wins.
			float closestd = Mathf.Infinity;
			Vector3 cpoint = Vector3.zero;
			for(int i=0;i<revis.length;i++)
			{
				float d = Vector3.Distance(pos,(Vector3)revis[i]);
				if(d<closestd)
				{
					closestd = d;
					cpoint = (Vector3)revis[i];
				}
			}
			
			return cpoint;
		}
	}
	
	/// <summary>
	/// Keeps only the corners whose ray from fpos misses tg's bounds and returns the one nearest
	/// pos; returns Vector3.zero when no corner qualifies.
	/// </summary>
	public Vector3 findpossiblepoints(Vector3 pos, Vector3 fpos, GameObject tg, Array cubep)
	{
		Array revis = new Array();
		for(int i=0;i<cubep.length;i++)
		{
			Vector3 dir = (Vector3)cubep[i]-fpos;
			Ray ray = new Ray(fpos,dir);
			if(!tg.collider.bounds.IntersectRay(ray))
			{
				revis.Add(cubep[i]);
				Debug.DrawRay(fpos,dir,Color.yellow);
			}
		}
		float closestd = Mathf.Infinity;
		Vector3 cpoint = Vector3.zero;
		for(int i=0;i<revis.length;i++)
		{
			float d = Vector3.Distance(pos,(Vector3)revis[i]);
			if(d<closestd)
			{
				closestd = d;
				cpoint = (Vector3)revis[i];
			}
		}
		return cpoint;
	}
	
	public void Awake()
	{
		giz = true;
		points = new Array();
		cubep = new Array();
	}
	
	public void Update ()
	{
		// Redraws the current path in red in the scene view every frame.
		for(int i=0; i<points.length-1; i++)
		{
			Debug.DrawLine((Vector3)points[i],(Vector3)points[i+1],Color.red);
		}
	}
	
	public void OnDrawGizmos()
	{
		if(giz&&debugg)
		{
			for(int i=0; i<points.length-1; i++)
			{
				Gizmos.color = Color.green;
				Gizmos.DrawLine((Vector3)points[i],(Vector3)points[i+1]);
				Gizmos.color = Color.yellow;
				Gizmos.DrawSphere((Vector3)points[i],0.5f);
			}
			
			for(int i=0;i<cubep.length;i++)
			{
				// The first corner is drawn in red and the other three in green.
				if(i==0) Gizmos.color = Color.red;
				else Gizmos.color = Color.green;
				Gizmos.DrawSphere((Vector3)cubep[i],0.5f);
			}
		}
	}
}
