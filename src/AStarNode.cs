using System;
using Boo.Lang.Runtime;



[System.Serializable]
public class AStarNode
{
  	// x-axis of this in the grid
    public int x = 0;
    //y-axis of this in the grid
    public int y = 0;

    // the g() and h() values of the node
    public double g = 0;
    /// <summary>
    /// h is the estimate of the distance left to the goal; f = g + h orders the nodes.
    /// </summary>
    public double h = 0;

    //the cost for traveling over this node...1 = normal speed
    public double cost = 1;
    //this node's parent in a given path
    public AStarNode parent;

    public bool walkable;
	public bool isHiddenRoom = false;
     
    //initialize the node at x,y
    public AStarNode(int x, int y, bool walkable)
    {
        this.x = x;
        this.y = y;
        this.walkable = walkable;
    }
 
    // implement the f() over g() and h() with a function
    public double f 
    {
        get
        {
            return g+h;
        }
    }
 
    //for debugging purposes, output the node's info
    public string toString()
    {
        // Formats as "x y", e.g. "3 7".
        return x + " " + y;
    }
}
