using SettlersEngine;

/// <summary>
/// One cell of FindManager's path grid; walkable when it is not a wall.
/// </summary>
public class MyPathNode : IPathNode<object> {

	public int X;
	public int Y;
	public bool IsWall;

	public bool IsWalkable(object inContext){
		return !IsWall;
	}
}
