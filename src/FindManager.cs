/*
 * Builds the pathfinding grid from LevelManager.MapValue, treating values 1 and 2 as walls, and
 * lays out one visual tile per cell. Walls get a copy of boxUK and other cells a copy of gridBox,
 * spaced gridSize apart from gridBox's position and parented beside it. Both enemy solvers search
 * this grid, and its static distance selects their heuristic.
 */
using UnityEngine;
using SettlersEngine;

public class FindManager : MonoBehaviour {
	public MyPathNode[,] grid;
	public GameObject gridBox;
	public GameObject boxUK;
	public int gridWidth;
	public int gridHeight;
	public float gridSize;
	public static string distanceType;
	public static int distance = 1;  //heuristic---  0:Euclidean 1:squared Euclidean 2:min(dx,dy) 3:oblique other:Manhattan
	void Start() {
	    
		int[,] levelData = LevelManager.MapValue;
		
		// MapValue must be at least gridWidth by gridHeight, or the indexing below throws.
		grid = new MyPathNode[gridWidth,gridHeight];
		for (int x=0;x<gridWidth;x++) {
			for (int y=0;y<gridHeight;y++) {
				bool isWall = false;
				if (levelData[x,y]==1|| levelData[x,y] == 2) {
					isWall = true;      
				}
				grid[x,y] = new MyPathNode() { IsWall=isWall, X=x, Y=y };
				
			}
		}
			
		createGrid();
	} 
	void createGrid() {

		for (int i = 0; i < grid.GetLength(0); i++) {
			for (int k = 0; k < grid.GetLength(1); k++) {
				if (grid[i,k].IsWall) {
					GameObject gridIndicator = Instantiate(boxUK);
					gridIndicator.transform.position = new Vector2(gridBox.transform.position.x + gridSize*i, gridBox.transform.position.y + gridSize*k);
					// Naming each tile "x,y" ties it to its grid cell.
					gridIndicator.name = i+","+k;
					gridIndicator.gameObject.transform.parent = gridBox.transform.parent;
				    gridIndicator.SetActive(true);
				} else {
					GameObject gridIndicator = Instantiate(gridBox);
					gridIndicator.transform.position = new Vector2(gridBox.transform.position.x + gridSize*i, gridBox.transform.position.y + gridSize*k);
					gridIndicator.name = i+","+k;
					gridIndicator.gameObject.transform.parent = gridBox.transform.parent;
				    gridIndicator.SetActive(true);
				}
			}
		}
	}
} 
