/*
 * Turns a map texture into a grid of walkable and blocked nodes and finds paths across it with A*,
 * run as a coroutine so the search is spread over frames. Awake reads the texture once into map
 * and walkableMap, and hands walkableMap to every TransportPad in the scene. NewPath and
 * NewBogusPath snap world positions to grid nodes; solveAStar then searches four-way neighbours,
 * turns the node chain back into world Vector3 points and passes them, or null, to the
 * recognizer's handlePath. Nodes and their g, h and parent values are shared across searches.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AStar : MonoBehaviour
{
    private int currentLevel = (int) GameManager.playerOneLevel;
    
    /// <summary>
    /// Converts world units to grid cells: cell = world * mapScaled, and world = cell / mapScaled.
    /// </summary>
    public float mapScaled = 0;
    public Mesh baseCube;
    private double cubeX = 0;
    private double cubeZ = 0;
    private int width, height;
    private AStarNode start, goal;
    /// <summary>
    /// Jagged grid indexed map[x][y], with x over the texture width and y over its height.
    /// </summary>
    private UnityScript.Lang.Array map;
    /// <summary>
    /// Every walkable node in column order; nearest-node lookups and random goals draw from it, and
    /// TransportPads receive this same array.
    /// </summary>
    private UnityScript.Lang.Array walkableMap = new UnityScript.Lang.Array();
    public UnityScript.Lang.Array open, closed, visited = new UnityScript.Lang.Array();
    private Func<AStarNode, AStarNode, double> dist;
    /// <summary>
    /// Only COST_ORTHOGONAL enters g, since neighbors yields just the four orthogonal cells.
    /// </summary>
    private double COST_ORTHOGONAL = 1.0d, COST_DIAGONAL = 1.414f;
    public Texture2D mapTexture;
    public Texture2D debug_walkable, debug_unwalkable, debug_start, debug_end, debug_path;
    public bool debugMode = false, debugScene = false;
    private UnityScript.Lang.Array lastSolution;
    private RecognizerScript currentRecognizer;
    
    /// <summary>
    /// Scratch state for the selection loop in solveAStar, reset at the top of each iteration.
    /// </summary>
    private AStarNode lowestF = null;
    
    private int lowestFIndex = -1;
    
    public AStar()
    {
        // With unit-cost four-way moves, Manhattan distance never overestimates the remaining
        // cost.
        dist = distManhattan;
    }
    
    public void Awake()
    {
        // Width and height must be set before createMap, which loops over them; createMap also
        // fills walkableMap, so the pads are given it only afterwards.
        width = mapTexture.width;
        height = mapTexture.height;
    
        Bounds cubeMeshBounds = baseCube.bounds;
        float cubeX = cubeMeshBounds.size.x;
        this.cubeX = cubeX;

        // Example: a cube mesh 1 unit wide gives 1 / 2.6 ≈ 0.385, so world x = 26 maps to cell 10.
        mapScaled = 1 / (2.6f * cubeX);
        
        //I'll use width as x and height as z
        //Create map
        map = createMap(mapTexture);
        
        object[] transportPads = FindObjectsOfType(typeof(TransportPad));
        foreach(TransportPad pad in transportPads) {
          pad.setWalkableMap(walkableMap, mapScaled);
        }
    }

    public void OnGUI()
    {
        if (!debugMode) return;
        
        // Each cell is drawn as a 10-pixel square; the path and then start and goal are drawn
        // after the grid so they cover it.
        float xFactor = 10; //I'll use z as y to generalitze
        Texture2D colorToUse = null;
        UnityScript.Lang.Array temp = null;
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
              
              temp = (UnityScript.Lang.Array) map[x];
              AStarNode nn = (AStarNode) temp[y];
              if (nn.walkable)
                colorToUse = debug_walkable;
              else
                colorToUse = debug_unwalkable;
              
              GUI.DrawTexture(new Rect(x * xFactor, y * xFactor, xFactor, xFactor), colorToUse);
            }
        }
        
        if (lastSolution != null)
        {
          for(int i = 0; i < lastSolution.length; i++) {
            
            Vector3 v = (Vector3) lastSolution[i];
            // Path points are in world space, so they are scaled back to cells and rounded; x = 26
            // with mapScaled 0.385 gives 10.01, cell 10.
            temp = (UnityScript.Lang.Array) map[(int)Mathf.Round(v.x * mapScaled)];
            AStarNode n = (AStarNode) temp[(int)Mathf.Round(v.z * mapScaled)];

            GUI.DrawTexture(new Rect(n.x * xFactor, n.y * xFactor, xFactor, xFactor), debug_path);
          } 
          
        }
        // NewPath and NewBogusPath set goal together with start, so goal is set whenever start is.
        if (start != null)
        {
            GUI.DrawTexture(new Rect(start.x * xFactor, start.y * xFactor, xFactor, xFactor), debug_start);
            GUI.DrawTexture(new Rect(goal.x * xFactor, goal.y * xFactor, xFactor, xFactor), debug_end);
        }
    }
    
    public void OnDrawGizmos()
    {
        if (!debugScene) return;
        
        if (lastSolution != null)
        {
          Vector3[] sol = (Vector3[]) lastSolution.ToBuiltin(typeof(Vector3));
          // Starts at 1 so each step draws a line from the previous point; point 0 gets no sphere.
          for(int i = 1; i < lastSolution.length; i++) {
            Gizmos.DrawSphere(sol[i], 0.2f);
            Debug.DrawLine(sol[i - 1], sol[i], Color.blue);
          }
        }
    }
    
    /// <summary>
    /// The Vector2's y is the world z axis; the result reaches the caller only through
    /// recognizerScript.handlePath.
    /// </summary>
    public System.Collections.IEnumerator NewPath(Vector2 start, Vector2 goal, RecognizerScript recognizerScript)
    {
      currentRecognizer = recognizerScript;
      this.start = getNode(start, true);
      this.goal = getNode(goal, true);

      yield return StartCoroutine(solveAStar());
    }
    
    public System.Collections.IEnumerator NewBogusPath(Vector2 start, RecognizerScript recognizerScript)
    {
      currentRecognizer = recognizerScript;
      this.start = getNode(start, true);
      // The goal is a random walkable node from getFarthestNode, not one chosen by distance.
      this.goal = getFarthestNode(start, true);
      if (debugMode) Debug.Log("The node is:" + this.start.toString() + " " + this.goal.toString());
      
      yield return StartCoroutine(solveAStar());
    }
    
    public System.Collections.IEnumerator solveAStar() {
      //Clean open, closed and visited
      open = new UnityScript.Lang.Array();
      closed = new UnityScript.Lang.Array();
      visited = new UnityScript.Lang.Array();
      
      //We add the start to open
      AStarNode currentNode = start;
      // Only the start is reset here; other nodes get g, h and parent when first pushed to open
      // below.
      currentNode.g = 0;
      currentNode.parent = null;
      currentNode.h = dist(start, goal);
      open.push(currentNode);

      bool found = false;
      int i = 0;
      
      while (!found)
      {
        lowestF = null;
        lowestFIndex = -1;
        
        // Caps the search at 301 iterations; hitting it ends like an empty open list, with found
        // false and handlePath(null).
        if (i++ > 300) {
          Debug.Log("Overflow");
          break;
        }

        // An empty open list means every reachable node was expanded without reaching the goal.
        if (open.length <= 0) break;

        int index = 0;
        
        //Getting the node with the lowest f function
        foreach (AStarNode node in open) 
        { 
          // On a tie in f the node nearer the goal wins, then the earliest in open.
          if (lowestF != null && node.f < lowestF.f || lowestF == null || node.f == lowestF.f && node.h < lowestF.h) {
            lowestFIndex = index;
            lowestF = node;
          }
          index++;
        }
        
        //Removing that node from open
        if (lowestFIndex > -1)
          open.RemoveAt(lowestFIndex);

        // Never null here, because open held at least one node.
        currentNode = this.lowestF;
        
        //Marking as visited
        closed.push(currentNode);
        
        //If we are in the goal
        if (currentNode.x == goal.x && currentNode.y == goal.y)
        {
          found = true;
          break;
        }
        
        //We cycle all specific neighbours
        foreach (AStarNode n in neighbors(currentNode))
        {
          // First sighting of a node sets its parent, h and g, which overwrites values left by an
          // earlier search.
          if (!hasElement(open, n) && !hasElement(closed, n)) 
          {
            open.push(n);
            n.parent = currentNode;
            
            n.h = dist(n, goal);
            n.g = currentNode.g + COST_ORTHOGONAL;
          }
          else
          {
            // Known nodes only take the new parent and g when the route through currentNode is
            // cheaper; they are not pushed to open again.
            double g = currentNode.g + COST_ORTHOGONAL;
            
            if (g < n.g) 
            {
                n.parent = currentNode;
                n.g = g;
            }
          }
        }
        
        // Waiting every fourth iteration keeps a long search from stalling a single frame.
        if (i % 4 == 0) {
          yield return new WaitForSeconds(0.002f);
        }
      }
      
      UnityScript.Lang.Array solution;
      //Calculate the solution from the end
      if (found)
      {
        solution = new UnityScript.Lang.Array();
        AStarNode last = currentNode;
        
        // The goal goes in first, so the list runs from goal back toward start.
        solution.push(new Vector3(currentNode.x / mapScaled, 0, currentNode.y / mapScaled));
        
        int j = 0;
        // Walks parents toward start, keeping only turning points; start itself is never added.
        // Example: goal (5,2) with parents (4,2), (3,2), (3,1): (4,2) and (3,2) share y = 2 with
        // last and are skipped, so (3,2) is pushed as the corner.
        while (currentNode.parent != null && currentNode.parent != start)
        {
          //If the parent is between this node and
          //the previous step, just skip it
          while (currentNode.parent != null && currentNode.parent != start && 
                 (
                   (
                    currentNode.parent.x == last.x ||
                    currentNode.parent.y == last.y
                   )
                )
              )
          {
            currentNode = currentNode.parent;
          }
          
          last = currentNode;
          
          solution.push(new Vector3(currentNode.x / mapScaled, 0, currentNode.y / mapScaled));
          
          // Bounds the walk to twice the walkable node count.
          if (j > walkableMap.length * 2) {
            break;
          }
          
          j++;
        }
        
        lastSolution = solution;
        
        currentRecognizer.handlePath(solution);
      }
      else
      {
        Debug.Log("not found");
        currentRecognizer.handlePath(null);
      }

      yield return null;
    }
    
    /// <summary>
    /// Linear scan of walkableMap for the node with the least Manhattan distance to the scaled
    /// position; distance -1 marks no candidate yet, and ties keep the earliest node.
    /// </summary>
    public AStarNode getNode(Vector2 pos, bool walkable) 
    {
      float value;
      float distance = -1;
      AStarNode node = null;

      Vector2 posToUse = pos * mapScaled;
      foreach (AStarNode n in walkableMap)
      {
        value = Mathf.Abs(n.x - posToUse.x) + Mathf.Abs(n.y - posToUse.y);
        if (value < distance || distance == -1)
        {
          distance = value;
          node = n;
        }
      }
      
      // Only reached when walkableMap is empty; the new node is not part of map.
      if (node == null)
        node = new AStarNode((int)Mathf.Round(pos.x * mapScaled), (int)Mathf.Round(pos.y * mapScaled), walkable);
      
      return node;
    }
    
    public AStarNode getFarthestNode(Vector2 pos, bool walkable) 
    {
      AStarNode node = null;

      // Integer Random.Range excludes its upper bound, so indices run 0 to length-2 and the last
      // walkable node is never picked.
      int i = UnityEngine.Random.Range(0, walkableMap.length - 1);
      node = walkableMap[i] as AStarNode;
      
      if (node == null)
        node = new AStarNode((int)Mathf.Round(pos.x * mapScaled), (int)Mathf.Round(pos.y * mapScaled), walkable);
      return node;
    }
    
    public UnityScript.Lang.Array sortArray(UnityScript.Lang.Array array) {
      AStarNode[] nn = (AStarNode[]) array.ToBuiltin(typeof(AStarNode));
      // compareDelegate reports every pair as equal.
      Array.Sort(nn, (a, b) => compareDelegate(a,b));
      return new UnityScript.Lang.Array((System.Collections.IEnumerable) nn);
    }
    
    public int compareDelegate(System.Object a, System.Object b) 
    {
      return 0;
    }
    
    /// <summary>
    /// Sorts in place by ascending f over indices start to rest and returns the same array; b + 1
    /// reaches index rest, so rest must be a valid index.
    /// </summary>
    public UnityScript.Lang.Array bubbleSort(UnityScript.Lang.Array inputArray, int start, int rest)
    {
      for (int last = rest-1; last >= start; --last) 
        for(int b = start; b <= last; b++)
          if ((inputArray[b+1] as AStarNode).f < (inputArray[b] as AStarNode).f) 
          {
              System.Object temp;
              temp = inputArray[b];
              inputArray[b] = inputArray[b+1];
              inputArray[b+1] = temp;
          }

      return inputArray;
    }
    
    
    private void visit(AStarNode n)
    {
        // Compares by reference, so each node object is added at most once.
        foreach (AStarNode node in visited)
        {
            if (node == n) return;
        }

        visited.push(n);
    }
    
    private double distManhattan(AStarNode n1, AStarNode n2)
    {
        if (n1 == null || n2 == null) Debug.Log(n1 + " " + n2);
        // A null second argument falls back to goal; (2,3) to (5,7) gives 3 + 4 = 7.
        if (n2 == null) n2 = goal;
        return Mathf.Abs(n1.x - n2.x) + Mathf.Abs(n1.y - n2.y);
    }
    //not useful
    private double distEuclidian(AStarNode n1, AStarNode n2)
    {
        if (n2 == null) n2 = goal;
        return Mathf.Sqrt((Mathf.Pow(n1.x-n2.x, 2)) + (Mathf.Pow(n1.y-n2.y, 2)));
    }

    /// <summary>
    /// Returns walkable orthogonal neighbours in west, east, north, south order; the bounds checks
    /// keep x±1 and y±1 inside map, and the node's x and y must index map.
    /// </summary>
    private UnityScript.Lang.Array neighbors(AStarNode node)
    {
        int x = node.x;
        int y = node.y;
        
        AStarNode currentNode = null;
        UnityScript.Lang.Array list = new UnityScript.Lang.Array();
        UnityScript.Lang.Array xArray = null;
        
        //West
        if (x > 0)
        {
            xArray = (UnityScript.Lang.Array) map[x-1];
            currentNode = (AStarNode) xArray[y];
            if (currentNode.walkable) 
            {
              list.push(currentNode);
            }
        }

        //East
        if (x < width - 1) 
        {
          xArray = (UnityScript.Lang.Array) map[x+1];  
          currentNode = (AStarNode) xArray[y];
          if (currentNode.walkable) 
          {
            list.push(currentNode);
          }
        }

        //North                              
        if (y > 0) 
        {
          xArray = (UnityScript.Lang.Array) map[x];
          currentNode = (AStarNode) xArray[y-1];
          if (currentNode.walkable) 
          {
            list.push(currentNode);
          }
        }

        //South
        if (y < height - 1) 
        {
          xArray = (UnityScript.Lang.Array) map[x];
          currentNode = (AStarNode) xArray[y+1];
          if (currentNode.walkable) 
          {
            list.push(currentNode);          
          }
        }
        
        return list;
    }
    
    private UnityScript.Lang.Array createMap(Texture2D map)
    {
        UnityScript.Lang.Array newMap = new UnityScript.Lang.Array(width);
        UnityScript.Lang.Array xArray = null;
        
        Color pixel;
        bool walkable = false;
        int total = 0;
        int totalW = 0;
        for (int x = 0; x < width; x++)
        {
            newMap[x] = new UnityScript.Lang.Array(height);
            
            for (int y = 0; y < height; y++)
            {
                walkable = false;
                pixel = map.GetPixel(x, y);
                // Only alpha in [0.4, 0.41) is walkable; any other alpha, fully opaque included,
                // is blocked.
                if (pixel.a >= 0.4f && pixel.a < 0.41f)
                {
                    walkable = true;
                    totalW++;
                }

                AStarNode an = new AStarNode(x, y, walkable);
                xArray = (UnityScript.Lang.Array) newMap[x];
                xArray[y] = an;
                // Filled column by column, which sets the tie order getNode uses.
                if (walkable) walkableMap.Push(an);
                total++;
            }
        }
        
        Debug.Log("MAP LENGTH: " + total + ", Walkable: " + totalW);
        return newMap;
    }
    
    private static bool hasElement(UnityScript.Lang.Array a, System.Object e)
    { 
      foreach (System.Object i in a)
      {
          // System.Object == compares references, so only the same node instance matches.
          if (i == e) return true;
      }
      return false;
    }
    
    private static bool removeFromArray(UnityScript.Lang.Array a, System.Object e)
    { 
      for(int i = 0; i < a.length; i++) {
        // Removes only the first matching reference and reports whether one was found.
        if (a[i] == e) {
          a.splice(i, 1);
          return true;
        }
      }
      
      return false;
    }
    
    public void Main()
    {
 
    }
}
