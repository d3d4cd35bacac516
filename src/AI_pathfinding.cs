/*
 * Finds a route between two points by heading straight for the goal and, when a masked Linecast
 * hits an obstacle, detouring through the outward-pushed corners of that collider's bounds.
 * NewPath resets the shared state and starts one branch. CalcPath handles one step of a branch and
 * schedules the next step as a coroutine: ContinuePathAdd for the same path id, or StartPathAdd
 * for a new copied branch. All branches live in paths, indexed by id, and activePaths counts those
 * still running; each branch decrements it once when it completes or exceeds maxPoints. When the
 * count reaches zero, NewPath picks the shortest complete path and hands its points to an AI
 * component.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class AI_pathfinding : MonoBehaviour
{
	/// <summary>
	/// Every branch of the current search, as path objects; a branch's id is its index here, which
	/// CalcPath and ContinuePathAdd use to update it in place.
	/// </summary>
	private Array paths;
	public path[] pathsx;
	/// <summary>
	/// Distance each corner from CalcPoints is pushed outward from the bounds, along that corner's
	/// own diagonal in the XZ plane.
	/// </summary>
	public float margin = 1;
	/// <summary>
	/// Used only in advanced mode with no pending goals: a branch within this distance of its end
	/// completes at once. The check compares squared lengths.
	/// </summary>
	public float nearDist = 1.5f;
	public int maxPaths = 10;
	/// <summary>
	/// A branch holding more than this many points is dropped incomplete; zero or less turns the
	/// limit off.
	/// </summary>
	public int maxPoints = 30;
	/// <summary>
	/// How many times one branch may fork at a set of visible corners; forked copies inherit the
	/// already raised count.
	/// </summary>
	public int maxSplits = 1;
	public Terrain ground;
	public bool ToGround = false;
	public float overGround = 2;
	public bool split = false;
	public bool debug = true;
	/// <summary>
	/// Normal and Many make each scheduled step wait one frame, and ContinuePathAdd waits a second
	/// frame under Many. Other values add no wait, so StartCoroutine runs the next CalcPath at once
	/// and the search recurses within the same call.
	/// </summary>
	public delays delay = delays.Normal;
	public bool ShowOnlyFinnished = true;
	public bool advanced = false;
	public LayerMask mask;
	/// <summary>
	/// Branches still running; NewPath refuses to start while this is above zero and waits for it
	/// to drop to zero.
	/// </summary>
	private int activePaths = 0;
	/// <summary>
	/// Set once any branch completes; until then the repeated-point check in CalcPath raises
	/// maxPathsTMP.
	/// </summary>
	private bool oneComplete = false;
	private int shortest;
	/// <summary>
	/// Working cap on paths.length for the current search, reset from maxPaths by NewPath.
	/// </summary>
	private int maxPathsTMP = 10;

	/// <summary>
	/// Runs one search as a coroutine: it resets the shared state, starts the root branch
	/// synchronously, then yields each frame until activePaths is zero. If no branch completed,
	/// CalcShortest returns 0, so the AI receives the points of path 0 whatever its state.
	/// </summary>
	public IEnumerator NewPath(Vector3 start, Vector3 end)
	{
	if ( activePaths > 0 )
	{
		yield break;
	}
	var  time  =  Time.time;
	Debug.LogWarning("Executing pathfinding-system...");
	activePaths = 0;
	maxPathsTMP =  maxPaths;
	oneComplete =  false;
	paths =  new Array();
	StartPath(start, end);
	yield return null;
	while ( activePaths > 0 )
	{
		yield return null;
	}
	yield return null;
	// Rebuilds paths from a typed copy and also exposes the entries as pathsx.
	paths  =  new Array(paths.ToBuiltin(typeof(path)));
	pathsx  =  (path[])paths.ToBuiltin(typeof(path));
	var  ai  =  (GetComponent(typeof(AI)) as  AI);
	if ( ai )
	{
		ai.points  =  ((path)paths[CalcShortest()]).points;
		ai.FindPoint(0);
	}
	Debug.LogWarning("Ended pathfinding-system with time: " +  (Time.time  -  time));
	}
	/// <summary>
	/// Draws stored paths when debug is on: a sphere of radius 0.2 per point and coloured segments
	/// between them. Indexes 0 to 4 get fixed colours, later ones black, and the index held in
	/// shortest white; single-point paths and, with ShowOnlyFinnished, incomplete ones are skipped.
	/// </summary>
	public void OnDrawGizmos()
	{
	if ( debug )
	{
		if ( paths == null )  return ;
		for (var p = 0; p < paths.length; p++)
		{
			if (((path)paths[p]).complete != true  &&  ShowOnlyFinnished)
			{
				continue;
			}
			var  c  =  new UnityEngine.Color();
			if ( p  ==  0 )  c  =  UnityEngine.Color.red;
			if ( p  ==  1 )  c  =  UnityEngine.Color.blue;
			if ( p  ==  2 )  c  =  UnityEngine.Color.green;
			if ( p  ==  3 )  c  =  UnityEngine.Color.yellow;
			if ( p  ==  4 )  c  =  UnityEngine.Color.magenta;
			if ( p  >=  5 )  c  =  UnityEngine.Color.black;
			if ( p  ==  shortest )  c  =  UnityEngine.Color.white;
			if ( ((path)paths[p]).points.Length  ==  1 )
			{
				continue;
			}
			for (var point = 0; point < ((path)paths[p]).points.Length; point++)
			{
				UnityEngine.Gizmos.DrawSphere(((path)paths[p]).points[point], 0.2f);
			}
			for (var point = 1; point < ((path)paths[p]).points.Length; point++)
			{
				UnityEngine.Debug.DrawLine(((path)paths[p]).points[(point - 1)], ((path)paths[p]).points[point], c);
			}
		}
	}
	}
	/// <summary>
	/// Sums the segment lengths of each complete path and returns the index of the smallest, also
	/// storing it in shortest for the gizmos. Ties keep the earlier index, and with no complete
	/// path the result is 0. Points (0,0,0), (3,4,0), (3,4,12) give 5 + 12 = 17.
	/// </summary>
	public int CalcShortest()
	{
	var  dist = Mathf.Infinity;
	var  id = 0;
	for (var l = 0; l < paths.length; l++)
	{
		if (((path)paths[l]).complete != true)
		{
			continue;
		}
		var  tempD =  0f;
		for (var i = 1; i < ((path)paths[l]).points.Length; i++)
		{
			tempD +=  UnityEngine.Vector3.Distance(((path)paths[l]).points[i - 1], ((path)paths[l]).points[i]);
		}
		if ( tempD  <  dist )
		{
			dist  =  tempD;
			id  =  l;
		}
	}
	shortest  =  id;
	return  id;
	}
	/// <summary>
	/// Starts the root branch: a path holding only start, with no splits, searched toward end with
	/// no pending goals. It does nothing once paths already holds maxPathsTMP entries.
	/// </summary>
	public void StartPath(Vector3 start, Vector3 end)
	{
	if ( (paths.length + 1) > maxPathsTMP )
	{
		return ;
	}
	activePaths +=  1;
	var  tempPath  =  new path(new UnityEngine.Vector3[] { start }, 0);
	paths.Add(tempPath);
	var  tempID  =  (paths.length - 1);
	var  emptyMoveNext  =  new UnityEngine.Vector3[ 0 ];
	CalcPath(start, end, tempID, emptyMoveNext);
	}
	/// <summary>
	/// Adds a branch copying addFrom's points and split count without appending start, then after
	/// the delay searches from start to end with the given pending goals.
	/// </summary>
	public IEnumerator StartPath(Vector3 start, Vector3 end, path addFrom, Vector3[] moveNext)
	{
	if ( (paths.length + 1) > maxPathsTMP )
	{
		yield break;
	}
	activePaths +=  1;
	var  tempPath  =  new path(addFrom.points, addFrom.splits);
	paths.Add(tempPath);
	var  tempID  =  (paths.length - 1);
	if ( (delay  ==  delays.Normal || delay  ==  delays.Many) )
	{
		yield return null;
	}
	CalcPath(start, end, tempID, moveNext);
	}
	/// <summary>
	/// moveNext acts as a stack of pending goals, taken up once end is reached.
	/// </summary>
	public IEnumerator StartPathAdd(Vector3 start, Vector3 end, path addFrom, Vector3[] moveNext)
	{
	// The cap is checked before activePaths is raised, so a refused fork leaves the count
	// unchanged and is simply not explored.
	if ( (paths.length + 1) > maxPathsTMP )
	{
		yield break;
	}
	activePaths +=  1;
	var  tempPath  =  new path(addFrom.points, addFrom.splits);
	var  tempVector  =  new Array(tempPath.points);
	// The copy gets start appended as its newest point before its first step.
	tempVector.Add(start);
	tempPath.points  =  (Vector3[])tempVector.ToBuiltin(typeof(Vector3));
	paths.Add(tempPath);
	var  tempID  =  (paths.length - 1);
	if ( (delay  ==  delays.Normal || delay  ==  delays.Many) )
	{
		yield return null;
	}
	CalcPath(start, end, tempID, moveNext);
	}
	/// <summary>
	/// Resumes branch id after the delay without adding a point.
	/// </summary>
	public IEnumerator ContinuePath(Vector3 start, Vector3 end, int id, Vector3[] moveNext)
	{
	if ( (delay  ==  delays.Normal || delay  ==  delays.Many) )
	{
		yield return null;
	}
	CalcPath(start, end, id, moveNext);
	}
	/// <summary>
	/// Resumes branch id: after the delay it appends start to that path's points, then searches
	/// from start toward end. Ordinary steps of a branch go through here, so each point it moves to
	/// is recorded as it is reached.
	/// </summary>
	public IEnumerator ContinuePathAdd(Vector3 start, Vector3 end, int id, Vector3[] moveNext)
	{
	if ( (delay  ==  delays.Normal || delay  ==  delays.Many) )
	{
		yield return null;
	}
	if ( delay  ==  delays.Many )
	{
		yield return null;
	}
	var  tempVector  =  new Array((((path)paths[id]).points as  System.Collections.IEnumerable));
	tempVector.Add(start);
	((path)paths[id]).points  =  (Vector3[])tempVector.ToBuiltin(typeof(Vector3));
	CalcPath(start, end, id, moveNext);
	}
	/// <summary>
	/// Advances branch id by one step from start toward end. moveNext holds pending goals, its last
	/// entry being the next one taken up. Each outcome either completes or drops the branch,
	/// decrementing activePaths, or schedules one ContinuePathAdd for the same id, possibly after
	/// forking copies with StartPathAdd.
	/// </summary>
	public void CalcPath(Vector3 start, Vector3 end, int id, Vector3[] moveNext)
	{
	var  currentPath  =  (path)paths[id];
	// A branch dropped here stays incomplete, so CalcShortest ignores it.
	if ( (maxPoints  >  0  &&  currentPath.points.Length  >  maxPoints) )
	{
	UnityEngine.Debug.Log("Max Points Reached" + "   Path " + id + "  Point " + currentPath.points.Length + "  ActivePaths " + (activePaths - 1));
	activePaths -=  1;
	return ;
	}
	if ( currentPath.points.Length  >  2 )
	{
		var  temp  =  currentPath.points.Length;
		// Three identical trailing points mean this branch re-added the same point twice. It steps
		// back to the point before them. Until some path completes, the cap is raised so that
		// the retry still fits.
		if ( (currentPath.points[(temp - 1)]  ==  currentPath.points[(temp - 2)]  &&  currentPath.points[(temp - 2)]  ==  currentPath.points[(temp - 3)]) )
		{
			if ( !oneComplete )
			{
				maxPathsTMP +=  1;
			}
			Debug.LogError("Dead End : Turning back");
			// Example: points A,B,C,C,C give Length 5, so index 1 (B) is re-added. activePaths is
			// unchanged because the branch goes on.
			StartCoroutine(ContinuePathAdd(currentPath.points[Mathf.Max(currentPath.points.Length - 4, 0)], end, id, moveNext));
			Debug.LogError("Stuck in loop");
			return ;
		}
	}
	var  hit  =  new RaycastHit();
	if ( debug )
	{
		UnityEngine.Debug.DrawLine(start, end, UnityEngine.Color.blue);
		if ( moveNext.Length  >  0 )
		{
			UnityEngine.Debug.DrawLine(start, moveNext[0], UnityEngine.Color.magenta);
		}
	}
	// Arrival within nearDist appends end itself, not start, before completing.
	if ( (advanced  &&  moveNext.Length  ==  0) )
	{
		if ( (start - end).sqrMagnitude  <  (nearDist * nearDist) )
		{
			Debug.LogWarning("Near End");
			var  temp  =  new Array((currentPath.points as  System.Collections.IEnumerable));
			temp.Add(end);
			currentPath.points  =  (Vector3[])temp.ToBuiltin(typeof(Vector3));
			currentPath.complete  =  true;
			activePaths -=  1;
			oneComplete  =  true;
			Debug.Log("Path Complete, Active paths " + activePaths);
			return ;
		}
	}
	// Advanced mode scans pending goals from index 0. If moveNext[0] is in clear sight, it is
	// appended and the branch completes. If a later goal i is visible first, the branch moves to
	// it, makes goal i-1 its end and keeps only goals below i-1; for [G,X,Y] with X visible, it
	// continues from X toward G with nothing pending, dropping end and Y.
	for (var i = 0; (i < moveNext.Length  &&  advanced); i++)
	{
		if ( !UnityEngine.Physics.Linecast(start, moveNext[i], mask) )
		{
			if ( i  ==  0 )
			{
				Debug.LogWarning("Found End");
				var  temp  =  new Array((currentPath.points as  System.Collections.IEnumerable));
				temp.Add(moveNext[i]);
				currentPath.points  =  (Vector3[])temp.ToBuiltin(typeof(Vector3));
				currentPath.complete  =  true;
				activePaths -=  1;
				oneComplete  =  true;
				Debug.Log("Path Complete, Active paths " + activePaths);
				return ;
			}
			else
			{
				Debug.LogWarning("Found Next");
				var  temp  =  new Array();
				for (var j = 0; j < (i - 1); j++)
				{
					temp.Add(moveNext[j]);
				}
				var  nextStart  =  moveNext[(i - 1)];
				var  nextList  =  (Vector3[])temp.ToBuiltin(typeof(Vector3));
				StartCoroutine(ContinuePathAdd(moveNext[i], nextStart, id, nextList));
				return ;
			}
		}
	}
	// The straight line to end is blocked; the collider hit is the obstacle, and its four corners
	// become the detour candidates.
	if ( UnityEngine.Physics.Linecast(start, end, out hit, mask) )
	{
		// Go to the nearest visible Point
		var  corners  =  new Array(CalcPoints(hit.collider.bounds));
		var  cornerHit  =  new RaycastHit();
		var  visibleCorners  =  new Array();
		var  blockedCorners  =  new Array();
		for (var i = 0; i < corners.length; i++)
		{
			if ( !UnityEngine.Physics.Linecast(start, (Vector3)corners[i], out cornerHit, mask) )
			{
				visibleCorners.Add(corners[i]);
			}
			else
			{
				blockedCorners.Add(corners[i]);
			}
		}
		// Visible corners already in this path, by Vector3 equality, are dropped so a branch does
		// not return to a corner it has used.
		var  visibleOffPath  =  new Array();
		for (var i = 0; i < visibleCorners.length; i++)
		{
			var  hasBeenInPath  =  false;
			for (var j = 0; j < currentPath.points.Length; j++)
			{
				if ( (Vector3)visibleCorners[i]  ==  currentPath.points[j] )
				{
					hasBeenInPath  =  true;
					break ;
				}
			}
			if ( !hasBeenInPath )
			{
				visibleOffPath.Add(visibleCorners[i]);
			}
		}
		visibleCorners  =  new Array(visibleOffPath.ToBuiltin(typeof(Vector3)));
		var  hiddenCorners  =  new Array();
		// Blocked corners are examined only when no corner is visible or split is on. One whose
		// ray from start does not reach this obstacle is kept as hidden, since some other collider
		// blocks it.
		if ( visibleCorners.length  ==  0  ||  split )
		{
			for (var i = 0; i < blockedCorners.length; i++)
			{
				var  direction  =  (Vector3)blockedCorners[i] - start;
				var  ray  =  new Ray(start, direction);
				if ( !ColliderRaycast(hit.collider, ray, direction.magnitude) )
				{
					hiddenCorners.Add(blockedCorners[i]);
				}
			}
		}
		hiddenCorners  =  new Array(hiddenCorners.ToBuiltin(typeof(Vector3)));
		var  hiddenOffPath  =  new Array();
		for (var i = 0; i < hiddenCorners.length; i++)
		{
			var  hasBeenInPath  =  false;
			for (var j = 0; j < currentPath.points.Length; j++)
			{
				if ( (Vector3)hiddenCorners[i]  ==  currentPath.points[j] )
				{
					hasBeenInPath  =  true;
					break ;
				}
			}
			if ( !hasBeenInPath )
			{
				hiddenOffPath.Add(hiddenCorners[i]);
			}
		}
		hiddenCorners  =  new Array(hiddenOffPath.ToBuiltin(typeof(Vector3)));
		print(visibleCorners.length + " Visible Points, And " + hiddenCorners.length + " Not visible points    ActivePaths: " + activePaths);
		// if none of them are visible - the pathfinding has found a dead end.
		if ( visibleCorners.length  ==  0  &&  hiddenCorners.length  ==  0 )
		{
		Debug.LogError("Dead End : Turning back");
		// Example: points A,B give index 0, so A is appended and the search toward end resumes
		// from A.
		StartCoroutine(ContinuePathAdd(currentPath.points[Mathf.Max(currentPath.points.Length - 2, 0)], end, id, moveNext));
		}
		// if none of the points can be seen - check the items that isnt visible for move options
		else if ( visibleCorners.length  ==  0 )
		{
		// Hidden corners outside every BoxCollider come first. end is pushed onto a copy of the
		// pending goals, so each hidden corner becomes the immediate target and end is taken up
		// again once that corner is reached.
		hiddenCorners  =  new Array(Sort(start, (Vector3[])hiddenCorners.ToBuiltin(typeof(Vector3))));
		Debug.Log("No Visible Points, executing small-part-pathfinding, In Path: " + id + " Invisible Points " + hiddenCorners.length + " ActivePaths: " + activePaths);
		var  tempList  =  new Array(moveNext);
		tempList.Add(end);
		var  tempMoveNext  =  (Vector3[])tempList.ToBuiltin(typeof(Vector3));
		// Every hidden corner but the last forks a copy of this branch; the last in sorted order
		// continues branch id itself.
		for (var p = 0; p < hiddenCorners.length; p++)
		{
			if ( debug )  Debug.DrawLine(start, (Vector3)hiddenCorners[p], Color.red);
			if ( p  ==  (hiddenCorners.length - 1) )
			{
				StartCoroutine(ContinuePathAdd(start, (Vector3)hiddenCorners[p], id, tempMoveNext));
				return ;
			}
			else
			{
				StartCoroutine(StartPathAdd(start, (Vector3)hiddenCorners[p], currentPath, tempMoveNext));
			}
		}
		}
		else if ( (split  &&  currentPath.splits < maxSplits  &&  visibleCorners.length  >  1) )
		{
			// Incremented before forking, so each StartPathAdd copy receives the raised count.
			currentPath.splits +=  1;
			print("Splitting " + visibleCorners.length);
			for (var p = 0; p < visibleCorners.length; p++)
			{
				UnityEngine.Debug.DrawLine(start, (Vector3)visibleCorners[p], UnityEngine.Color.magenta);
				if ( p  ==  (visibleCorners.length - 1) )
				{
					StartCoroutine(ContinuePathAdd((Vector3)visibleCorners[p], end, id, moveNext));
					return ;
				}
				else
				{
					StartCoroutine(StartPathAdd((Vector3)visibleCorners[p], end, currentPath, moveNext));
				}
			}
		}
		// [end]---->
		// ||
		// 1 ||
		// --> [nearest_point_to_end]
		else
		{
			// One visible corner is chosen: in advanced mode the first with a clear line to end;
			// otherwise the one nearest end by squared distance. At least one visible corner
			// exists here, since the empty cases were handled above.
			var  nearest  =  Mathf.Infinity;
			var  newEnd  =  Vector3.zero;
			for (var i = 0; i < visibleCorners.length; i++)
			{
				if ( (advanced  &&  !UnityEngine.Physics.Linecast((Vector3)visibleCorners[i], end, mask)) )
				{
					UnityEngine.Debug.DrawLine(start, (Vector3)visibleCorners[i], UnityEngine.Color.cyan);
					UnityEngine.Debug.DrawLine((Vector3)visibleCorners[i], end, UnityEngine.Color.yellow);
					newEnd  =  (Vector3)visibleCorners[i];
					break ;
				}
				if ( debug )
				{
					UnityEngine.Debug.DrawLine(start, (Vector3)visibleCorners[i], UnityEngine.Color.cyan);
				}
				var  distSquared  =  (end - (Vector3)visibleCorners[i]).sqrMagnitude;
				if ( distSquared  <  nearest )
				{
					nearest  =  distSquared;
					newEnd  =  (Vector3)visibleCorners[i];
				}
			}
			// If end lies inside the obstacle's bounds and a goal is pending, end is skipped and
			// the branch heads from the chosen corner to the most recently pushed goal.
			if ( (hit.collider.bounds.Contains(end)  &&  moveNext.Length  >  0) )
			{
				UnityEngine.Debug.LogError("Inside Bounds");
				var  pending  =  new Array(moveNext);
				var  newEndP  =  (Vector3)pending.Pop();
				var  tempMoveNext  =  (Vector3[])pending.ToBuiltin(typeof(Vector3));
				StartCoroutine(ContinuePathAdd(newEnd, newEndP, id, tempMoveNext));
			}
			else
			{
				StartCoroutine(ContinuePathAdd(newEnd, end, id, moveNext));
			}
		}
	}
	else if ( moveNext.Length  >  0 )
	{
		// end is in clear sight with goals pending: ContinuePathAdd appends end, and the latest
		// pending goal becomes the new end.
		var  pending  =  new Array(moveNext);
		var  newEnd  =  (Vector3)pending.Pop();
		var  tempMoveNext  =  (Vector3[])pending.ToBuiltin(typeof(Vector3));
		StartCoroutine(ContinuePathAdd(end, newEnd, id, tempMoveNext));
	}
	else
	{
		// Clear line and nothing pending: end is appended and the branch completes.
		var  temp  =  new Array((currentPath.points as  System.Collections.IEnumerable));
		temp.Add(end);
		currentPath.points  =  (Vector3[])temp.ToBuiltin(typeof(Vector3));
		currentPath.complete  =  true;
		activePaths -=  1;
		oneComplete  =  true;
		Debug.Log("Path Complete, Active paths " + activePaths);
	}
	}

	/// <summary>
	/// Returns four points around the bounds at the centre's height, ordered (+x,+z), (-x,+z),
	/// (-x,-z), (+x,-z), each pushed margin further out along its diagonal. With extents x 3, z 4
	/// and margin 1, the first is centre + (3.6, 0, 4.8). If both extents are zero, normalized is
	/// zero and no push is added. ToGround replaces y with the terrain height plus overGround.
	/// </summary>
	public System.Array CalcPoints(Bounds b)
	{
	var  Corners  =  new Array();
	var  temp  =  UnityEngine.Vector3.zero;
	temp.x +=  b.extents.x;
	temp.z +=  b.extents.z;
	temp +=  (temp.normalized * margin);
	temp +=  b.center;
	if ( ToGround ) temp.y = ground.SampleHeight(temp) + overGround;
	Corners.Add(temp);
	temp  =  UnityEngine.Vector3.zero;
	temp.x -=  b.extents.x;
	temp.z +=  b.extents.z;
	temp +=  (temp.normalized * margin);
	temp +=  b.center;
	if ( ToGround ) temp.y = ground.SampleHeight(temp) + overGround;
	Corners.Add(temp);
	temp  =  UnityEngine.Vector3.zero;
	temp.x -=  b.extents.x;
	temp.z -=  b.extents.z;
	temp +=  (temp.normalized * margin);
	temp +=  b.center;
	if ( ToGround ) temp.y = ground.SampleHeight(temp) + overGround;
	Corners.Add(temp);
	temp  =  UnityEngine.Vector3.zero;
	temp.x +=  b.extents.x;
	temp.z -=  b.extents.z;
	temp +=  (temp.normalized * margin);
	temp +=  b.center;
	if ( ToGround ) temp.y = ground.SampleHeight(temp) + overGround;
	Corners.Add(temp);
	return  Corners.ToBuiltin(typeof(Vector3));
	}
	/// <summary>
	/// Reports whether the ray meets coll within dist; RaycastAll is called without mask, unlike
	/// the Linecasts.
	/// </summary>
	public bool ColliderRaycast(Collider coll, Ray ray, float dist)
	{
	var  hits  =  UnityEngine.Physics.RaycastAll(ray, dist);
	for (var i = 0; i < hits.Length; i++)
	{
		if ( hits[i].collider  ==  coll )
		return  true ;
	}
	return  false ;
	}
	/// <summary>
	/// True if p lies in the world bounds of any active BoxCollider in the scene, looked up afresh
	/// on each call; other collider types are not checked.
	/// </summary>
	public bool InsideCollider(Vector3 p)
	{
	var  allCols  =  UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.BoxCollider));
	for (var i = 0; i < allCols.Length; i++)
	{
		if ( ((UnityEngine.BoxCollider)allCols[i]).bounds.Contains(p) )
		return  true ;
	}
	return  false ;
	}
	/// <summary>
	/// Reorders points so those outside every BoxCollider come first and those inside follow, each
	/// group keeping its input order.
	/// </summary>
	public System.Array Sort(Vector3 start, Vector3[] p)
	{
	var  firstList  =  new Array();
	var  secondList  =  new Array();
	for (var i = 0; i < p.Length; i++)
	{
		if ( InsideCollider(p[i]) )
		{
			secondList.Add(p[i]);
		}
		else
		{
			firstList.Add(p[i]);
		}
	}
	var  whole  =  firstList.Concat(secondList);
	return  whole.ToBuiltin(typeof(Vector3));
	}
}
