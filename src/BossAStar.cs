/*
 * Moves a boss enemy one grid cell per step toward the player or toward random free cells, and
 * drops pooled bombs on a timer. Start snaps it to a cell and plans a path with an A* solver over
 * FindManager's grid. Each move() coroutine lerps one cell, then getNextMovement replans and
 * starts the next move, so the steps chain without Update. Bomb hits are counted down: the first
 * two start a Thinking pause that freezes movement until ThinkDead clears it, and the third kills.
 */
using UnityEngine;
using System.Collections;
using SettlersEngine;
using System;
using System.Collections.Generic;
public class BossAStar : MonoBehaviour {
	public class MySolver<TPathNode, TUserContext> : SpatialAStar<TPathNode, TUserContext> where TPathNode : IPathNode<TUserContext> {
		public MySolver(TPathNode[,] inGrid) : base(inGrid) {}
		/// <summary>
		/// FindManager.distance is static, so one setting picks the metric for every solver. For a
		/// straight neighbor (dx 1, dy 0), types 0, 1 and 3 and Manhattan give 1, while type 2
		/// gives 0. For a diagonal neighbor (1, 1), types 0 to 3 and Manhattan give about 1.41, 2,
		/// 1, 3 and 2.
		/// </summary>
		protected override Double Heuristic(PathNode inStart, PathNode inEnd){
			int type = FindManager.distance;
			int dx = Math.Abs(inStart.X - inEnd.X);
			int dy = Math.Abs(inStart.Y - inEnd.Y);
			if (type == 0) {
				// euclidean distance
				return Math.Sqrt(dx*dx + dy*dy);
			} 
			if (type == 1) {
				// squared euclidean distance
				return (dx*dx + dy*dy);
			}
			if (type == 2) {
				//smaller of the two axis distances
				return Math.Min(dx,dy);
			}
			if(type == 3){
				//oblique
				return dx*dy+(dx+dy);
			}
			//manhattan distance
			return Math.Abs(inStart.X - inEnd.X) + Math.Abs(inStart.Y - inEnd.Y); 
		}
		/// <summary>
		/// Step cost between neighbors uses the same metric as the heuristic, so changing
		/// FindManager.distance changes path costs too.
		/// </summary>
		protected override Double NeighborDistance(PathNode inStart, PathNode inEnd) {
			return Heuristic(inStart, inEnd);
		}
		
	}
	public class gridPosition {
		public int x;
		public int y;
		public gridPosition() {}
		public gridPosition(int x, int y) {
			this.x = x;
			this.y = y;
		}
	}
	FindManager _FindManager;
	//Enemy stuff
	public MyPathNode nextNode;
	private bool gray;
	public float moveSpeed = 1f;
	public gridPosition currentGridPosition = new gridPosition();  
	public gridPosition startGridPosition = new gridPosition();
	public gridPosition endGridPosition = new gridPosition();

	
	
	
	//Grid Orientation
	enum Orientation {
		Horizontal,
		Vertical
	}
	Orientation gridOrientation = Orientation.Vertical;
	bool allowDiagonals = false;
	bool correctDiagonalSpeed = true;
	bool isMoving = true;
	private Vector2 input;
	private Vector3 startPosition;
	private Vector3 endPosition;
	private float t;
	private float factor;
	private List<int> list;
	public MyPathNode[,] grid;  
	Animator _Animator;
	private GameObject _Player;
	private PlayerController _PlayerControll;
	/// <summary>
	/// move() sets this only when the step's offset on each axis is within distanceFollowPlayer.
	/// With a gridSize above that threshold, that means a zero-length step with input (0,0);
	/// LateUpdate then replans toward a new target.
	/// </summary>
	private bool isFinshMoving;
	private bool isDead;
	public float distanceFollowPlayer = 0.1f;
	private bool isThinking;
	public enum FollowTypePlayer
	{
		FollowPoint = 0,
		FollowPlayer = 1,
	}
	public FollowTypePlayer _FollowTyper = FollowTypePlayer.FollowPlayer;


	//Feature
	public bool isSetupBoomb = false;
	private int numDead = 3;
	private float _TimerSetBomb = NameSave.TimeIBomb;
	private float _runTimerSetBomb;
	List<Vector2> pointRandom;

	
	void Start () {
		_FindManager = FindObjectOfType(typeof(FindManager)) as FindManager;
		_Player = GameObject.FindGameObjectWithTag("Player");
		_PlayerControll = _Player.GetComponent<PlayerController>();
		_Animator = GetComponent<Animator>();

		Vector2 startPoint = convertToGrid(transform.position);
		startGridPosition = new gridPosition((int)startPoint.x, (int)startPoint.y);
		initializePosition();

		Vector2 endPoint = convertToGrid(_Player.transform.position);
		endGridPosition = new gridPosition((int)endPoint.x, (int)endPoint.y);
		
		// This only fills nextNode, and input is still (0,0). The first move() therefore holds the
		// boss in place for one step's duration, and its getNextMovement then turns the path into
		// a direction.
		updatePath();
		isDead = false;
		if (isSetupBoomb) {
			// Worked: TimeIBomb 10 at level 6 gives number 2, so the interval is drawn from 8 to
			// 10 seconds. The draw happens once, and every later reset in Update reuses it.
			float number = (NameSave.TimeIBomb/30f)*UserInfo._Level;
			_TimerSetBomb = _TimerSetBomb - number;
			_TimerSetBomb = UnityEngine.Random.Range(_TimerSetBomb , _TimerSetBomb + number);
			_runTimerSetBomb = _TimerSetBomb;
		}
	}
	void Update () {
		if(GameManager._type == GameManager.TYPE_GAME.PLAYING){
			if(!isDead){
				if(!isMoving && !isThinking){
					StartCoroutine(move());
				}
				//Bomb
				if (isSetupBoomb) {
					_runTimerSetBomb -= Time.deltaTime;
					if(_runTimerSetBomb <= 0){
						_runTimerSetBomb = _TimerSetBomb ;
						PlantBombEnemy();
					}
				}
			}
		}

		
		if (_Player != null) {
			// This runs even when not playing. It forces speed to 0 while the game is not playing,
			// the player is hardening or the boss is dead, and sets it back to 1 otherwise, so any
			// inspector moveSpeed is overwritten each frame.
			if((GameManager._type != GameManager.TYPE_GAME.PLAYING)|| _PlayerControll.isHardening || isDead){
				ChangeSpeed(0);
			}
			else{
				ChangeSpeed(1);
			}
		}

	}
	public void ChangeSpeed(float speed){
		moveSpeed = speed;
		
	}
	public void LateUpdate(){
		if (!isDead) {
			
			if(isFinshMoving && !isThinking){
				if (_FollowTyper == FollowTypePlayer.FollowPlayer){
					
					Vector2 endPointPlayer = convertToGrid(_Player.transform.position);
					endGridPosition = new gridPosition((int)endPointPlayer.x, (int)endPointPlayer.y);
					updatePath();
				}
				else if(_FollowTyper == FollowTypePlayer.FollowPoint){
					FindFollowPoint();
				}
			}
			if(_Animator != null){
				_Animator.SetFloat("Horizontal", input.x);
				_Animator.SetFloat("Vertical", input.y);
			}
		}
		
		
	}
	//-------------------Attack Enemy đặt boom ----------
	private Vector2 BombPosition;
	void OnTriggerEnter2D(Collider2D other)
	{
		if (!isDead) {
			
			if(other.tag == "bomb_collider"){
				if(!isThinking && _Animator != null){
					numDead --;
					if(numDead > 0){
						isThinking = true;
						_Animator.SetBool("Thinking",isThinking);
						
					}
					else{
						
						isDead = true;
						_Animator.SetBool("Dead",isDead);
						_Animator.SetFloat("Horizontal",0);
						_Animator.SetFloat("Vertical",0);
						moveSpeed = 0;
						playSound(6);
					}
					
				}
			}
			else if (other.tag == "bomb_position"){
				// Keeps the latest bomb spot; PlantBombEnemy places new bombs here, or at the zero
				// vector if no such trigger has been seen.
				BombPosition = new Vector2(other.transform.position.x,other.transform.position.y);
			}
		}
	}
	public void ThinkDead(){
		if(isThinking){
			isThinking = false;
			_Animator.SetBool("Thinking",isThinking);
		}
	}
	public void DisableObject(){
		UserInfo.numBoss--;
		Destroy(this.gameObject);
	}
	public void playSound(int idsound){
		if(SoundManager.getInstance() != null){
			SoundManager.getInstance().PlaySound(idsound);
		}
		else{
			MonoBehaviour.print("null SOUND");
		}
	}
	public void findUpdatedPath(int currentX, int currentY) {
		var solver = new MySolver<MyPathNode, object>(_FindManager.grid);
		
		// A fresh solver per call reads FindManager.grid as it is at that moment.
		var path = solver.Search(new Vector2(currentX, currentY), new Vector2(endGridPosition.x, endGridPosition.y), null);
		int counter = 0;
		
		if (path != null) {         
			foreach (MyPathNode p in path) {
				// Index 0 is the current cell, so the second node is the next step. A path of one
				// node, or no path, leaves nextNode at its previous value.
				if(counter == 1){
					nextNode = p;
					break;
				}
				counter++;
			}
		}
	}
	public Vector2 getGridPosition(int x, int y) {
		float newX = _FindManager.gridBox.transform.position.x + _FindManager.gridSize * x;
		// Worked: gridBox at (0,0), gridSize 0.5 and cell (2,3) give (1.0, 1.64). y is raised one
		// cell and lowered by the same constant that convertToGrid subtracts.
		float newY = _FindManager.gridBox.transform.position.y + _FindManager.gridSize * (y+1)-0.36f;
		return new Vector2(newX,newY);
	}
	public Vector2 convertToGrid(Vector3 position){
		
		// Worked: x 1.86 with gridSize 0.5 gives (1.86 − 0.36) / 0.5 = 3; callers truncate the
		// result with an int cast.
		float xInGrid = Mathf.Abs( ((position.x - 0.36f)/_FindManager.gridSize));
		float yInGrid = Mathf.Abs( ((position.y - 0.36f)/_FindManager.gridSize));
		return new Vector2(xInGrid,yInGrid);
	}
	//----------------------------BOM-------------------------------
	public void PlantBombEnemy(){
		GameObject objAdd = SingletonBehaviour<ObjectPool>.Instance.GetObjectForType("SuperBombBoss",true);
		if(objAdd != null){
			BombEnemyController bombEnemyControl = objAdd.GetComponent<BombEnemyController>();
			if(bombEnemyControl != null){
				PlayerController.LsBombEnemy.Add(objAdd);
				// IndexAdd is the bomb's own id, so no two bombs in the shared static list share it.
				bombEnemyControl.IndexAdd = objAdd.GetInstanceID(); 
			}
			objAdd.transform.position = BombPosition;
		}
	}
	
	//START MOVE ENEMY
	public IEnumerator move() {
		isMoving = true;
		isFinshMoving = false;
		startPosition = transform.position;
		t = 0;
		
		if(gridOrientation == Orientation.Horizontal) {               
			endPosition = new Vector2(startPosition.x + System.Math.Sign(input.x) * _FindManager.gridSize, startPosition.y);             
			currentGridPosition.x += System.Math.Sign(input.x);
		} else {       
			endPosition = new Vector2(startPosition.x + System.Math.Sign(input.x) * _FindManager.gridSize, startPosition.y + System.Math.Sign(input.y) * _FindManager.gridSize);
			currentGridPosition.x += System.Math.Sign(input.x);
			currentGridPosition.y += System.Math.Sign(input.y);
		}
		if (allowDiagonals && correctDiagonalSpeed && input.x != 0 && input.y != 0) {
			factor = 0.9071f;
		} else {
			factor = 1f;
		}
		// Worked: gridSize 0.5, moveSpeed 1 and factor 1 make t grow by 2 per second, so one step
		// takes 0.5 s. At moveSpeed 0, or during Thinking, t stays put and the loop keeps waiting.
		while (t < 1f) {
			if(!isThinking){
				t += Time.deltaTime * (moveSpeed / _FindManager.gridSize) * factor;
				transform.position = Vector2.Lerp(startPosition, endPosition, t);
				if (!isFinshMoving && Mathf.Abs(startPosition.x - endPosition.x) <= distanceFollowPlayer && Mathf.Abs(startPosition.y - endPosition.y) <= distanceFollowPlayer)
				{
					isFinshMoving = true;
				}
			}
			yield return null;
		}
		isMoving = false; 
		// The next move() runs to its first yield within this call and sets isMoving again, so
		// Update never sees it false and starts no second chain.
		getNextMovement();
		yield return 0;
	}
	
	private void updatePath() {
		findUpdatedPath(currentGridPosition.x, currentGridPosition.y);
	}
	
	/// <summary>
	/// The checks on each axis are exclusive, so each input axis ends as -1, 0 or 1. A nextNode
	/// equal to the current cell gives (0,0), a step in place.
	/// </summary>
	private void getNextMovement() {
		updatePath();			
		input.x = 0;
		input.y = 0;
		if(nextNode.X > currentGridPosition.x) {input.x = 1;}
		if(nextNode.Y > currentGridPosition.y) {input.y = 1;}
		if(nextNode.Y < currentGridPosition.y) {input.y = -1;}
		if(nextNode.X < currentGridPosition.x) {input.x = -1;}
		StartCoroutine(move());
	}
	void initializePosition() {
		gameObject.transform.position = getGridPosition(startGridPosition.x,startGridPosition.y);
		
		currentGridPosition.x = startGridPosition.x;
		currentGridPosition.y = startGridPosition.y;
		isMoving = false;
	}
	void FindFollowPoint(){
			List<Vector2> mapCanFollow = getIndexArray();
			int index = UnityEngine.Random.Range(0,mapCanFollow.Count);
			Vector2 endPoint = mapCanFollow[index ];
			endGridPosition = new gridPosition((int)endPoint.x, (int)endPoint.y);
			updatePath();
		
	}


	List<Vector2> getIndexArray(){
		List<Vector2> listIndexCanWalk = new List<Vector2>();
		// Only cells 1–14 by 1–8 with value 0 are collected. FindFollowPoint needs at least one,
		// since on an empty list index 0 is out of range.
		for (int i = 1; i < 15; i++)
		{
			for (int j = 1; j < 9; j++)
			{
				if (LevelManager.MapValue[i, j] == 0)
				{
					Vector2 pIndex = new Vector2(i, j);
					listIndexCanWalk.Add(pIndex);
				}
			}
		}
		return listIndexCanWalk ;
	}
	//END
}
