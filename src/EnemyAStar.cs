/*
 * Moves an ordinary enemy one grid cell at a time toward the player or toward random free cells.
 * Each move() coroutine lerps one step, then getNextMovement replans with an A* solver over
 * FindManager's grid and starts the next step. Optionally the enemy drops pooled bombs on a fixed
 * timer at the last "bomb_position" trigger it touched. A single bomb hit kills it and adds gold.
 */
using UnityEngine;
using System.Collections;
using SettlersEngine;
using System;
using System.Collections.Generic;
public class EnemyAStar : MonoBehaviour {
	public class MySolver<TPathNode, TUserContext> : SpatialAStar<TPathNode, TUserContext> where TPathNode : IPathNode<TUserContext> {
		public MySolver(TPathNode[,] inGrid) : base(inGrid) {}
		/// <summary>
		/// The static FindManager.distance picks the metric for every solver. Worked for a diagonal
		/// neighbor (1, 1): types 0 to 3 give about 1.41, 2, 1 and 3, and Manhattan gives 2.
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
		/// Edge cost reuses the heuristic, so type 2 makes straight steps cost 0.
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
	/// <summary>
	/// Cleared by initializePosition so the first Update starts the move chain; after that each
	/// move() starts the next one itself.
	/// </summary>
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
	/// <summary>
	/// Set only by a step whose offset on both axes is within distanceFollowPlayer, such as the
	/// in-place step made when input is (0,0); it triggers a replan in LateUpdate.
	/// </summary>
	private bool isFinshMoving;
	private bool isDead;
	public float distanceFollowPlayer = 0.1f;
	public enum FollowTypePlayer
	{
		FollowPoint = 0,
		FollowPlayer = 1,
	}
	public FollowTypePlayer _FollowTyper = FollowTypePlayer.FollowPlayer;


	//Feature
	public bool isSetupBoomb = false;
	private float _TimerSetBomb = NameSave.TimeIBomb;
	private float _runTimerSetBomb;
	PlayerController _PlayerControll;
	List<Vector2> pointRandom;

	
	void Start () {
		_FindManager = FindObjectOfType(typeof(FindManager)) as FindManager;
		_Player = GameObject.FindGameObjectWithTag("Player");
		_PlayerControll = _Player.GetComponent<PlayerController>();
		_Animator = GetComponent<Animator>();
		// Fractional grid indices are truncated to whole cells by the casts below.
		Vector2 startPoint = convertToGrid(this.transform.position);
		startGridPosition = new gridPosition((int)startPoint.x, (int)startPoint.y);
		initializePosition();
		
		Vector2 endPoint = convertToGrid(_Player.transform.position);
		endGridPosition = new gridPosition((int)endPoint.x, (int)endPoint.y);

		// This sets nextNode only; the first move() is an in-place step because input is still
		// (0,0).
		updatePath();
		isDead = false;
		if (isSetupBoomb) {
			// Worked: TimeIBomb 10 at level 20 gives number 2, so the interval is drawn from 6 to
			// 10 seconds. It is fixed from then on, because Update resets the countdown to this
			// same value.
			float number = (NameSave.TimeIBomb/100f)*UserInfo._Level;
			_TimerSetBomb = UnityEngine.Random.Range(8-number , 12-number);
			UnityEngine.MonoBehaviour.print("number: " + number+"   _TimerSetBomb: "+_TimerSetBomb);
			_runTimerSetBomb = _TimerSetBomb;
		}
	}
	void Update () {
		if(GameManager._type == GameManager.TYPE_GAME.PLAYING){
			if(!isDead){
				if(!isMoving){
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
			// Speed is rewritten every frame while a player exists: 0 if the game is not playing,
			// the player is hardening or the enemy is dead, and 1 otherwise.
			if(((GameManager._type != GameManager.TYPE_GAME.PLAYING)|| _PlayerControll.isHardening || isDead)){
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

				// FollowPlayer retargets the player's current cell; FollowPoint picks a new random
				// free cell on each replan.
				if(isFinshMoving){
					if (_FollowTyper == FollowTypePlayer.FollowPlayer){
						
						Vector2 endPointPlayer = convertToGrid(_Player.transform.position);
						endGridPosition = new gridPosition((int)endPointPlayer.x, (int)endPointPlayer.y);
						updatePath();
					}
					else if(_FollowTyper == FollowTypePlayer.FollowPoint){
						FindFollowPoint();
					}
				}
				// After death LateUpdate skips this, so the zeros written on death remain.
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
				if(_Animator != null){

					// Worked: level 15 adds 100 + 200 × 0.5 = 200 gold, and the float division
					// makes level 10 add about 166.67.
					UserInfo.pGold += 100 + 200*(UserInfo._Level / 30f);
					GameManager.getInstance().setGold();
					// Once isDead is set, this handler ignores later triggers, so gold is paid
					// once per enemy.
					isDead = true;
					_Animator.SetBool("Dead",true);
					_Animator.SetFloat("Horizontal",0);
					_Animator.SetFloat("Vertical",0);
					moveSpeed = 0;
					playSound(6);
				
			}
			}
			else if (other.tag == "bomb_position"){
				// PlantBombEnemy uses this position, or the zero vector if no "bomb_position"
				// trigger has occurred.
				BombPosition = new Vector2(other.transform.position.x,other.transform.position.y);
			}
		}
	}
	public void findUpdatedPath(int currentX, int currentY) {
		var solver = new MySolver<MyPathNode, object>(_FindManager.grid);

		var path = solver.Search(new Vector2(currentX, currentY), new Vector2(endGridPosition.x, endGridPosition.y), null);
		int counter = 0;

		if (path != null) {         
			foreach (MyPathNode p in path) {
				// The first node is the current cell; with fewer than two nodes, nextNode keeps
				// its earlier value.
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
		// Worked: gridBox at (0,0), gridSize 0.5 and cell (1,0) give (0.5, 0.14).
		float newY = _FindManager.gridBox.transform.position.y + _FindManager.gridSize * (y+1)-0.36f;
		return new Vector2(newX,newY);
	}
	public Vector2 convertToGrid(Vector3 position){

		// Abs turns positions below the offset into positive indices rather than negative ones.
		float xInGrid = Mathf.Abs( ((position.x - 0.36f)/_FindManager.gridSize));
		float yInGrid = Mathf.Abs( ((position.y - 0.36f)/_FindManager.gridSize));
		return new Vector2(xInGrid,yInGrid);
	}
	//----------------------------BOM-------------------------------
	public void PlantBombEnemy(){
		GameObject objAdd = SingletonBehaviour<ObjectPool>.Instance.GetObjectForType("BombEnemy",true);
		if(objAdd != null){
			BombEnemyController bombEnemyControl = objAdd.GetComponent<BombEnemyController>();
			// Only objects with a BombEnemyController join PlayerController.LsBombEnemy, but every
			// pooled object returned is moved to BombPosition.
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
			// Sign limits each axis to one cell, so a step spans at most one gridSize horizontally
			// and vertically.
			endPosition = new Vector2(startPosition.x + System.Math.Sign(input.x) * _FindManager.gridSize, startPosition.y + System.Math.Sign(input.y) * _FindManager.gridSize);
			currentGridPosition.x += System.Math.Sign(input.x);
			currentGridPosition.y += System.Math.Sign(input.y);
		}
		if (allowDiagonals && correctDiagonalSpeed && input.x != 0 && input.y != 0) {
			factor = 0.9071f;
		} else {
			factor = 1f;
		}
		// Unlike the boss, nothing pauses this loop except moveSpeed 0, which stops t growing
		// while the coroutine keeps yielding.
		while (t < 1f) {
				t += Time.deltaTime * (moveSpeed / _FindManager.gridSize) * factor;
				transform.position = Vector2.Lerp(startPosition, endPosition, t);
               if (!isFinshMoving && Mathf.Abs(startPosition.x - endPosition.x) <= distanceFollowPlayer && Mathf.Abs(startPosition.y - endPosition.y) <= distanceFollowPlayer)
                {
                    isFinshMoving = true;
                }
			
			yield return null;
		}
		isMoving = false; 
		// Starts the next step within this frame, keeping the chain unbroken.
		getNextMovement();
		yield return 0;
	}

	private void updatePath() {
		findUpdatedPath(currentGridPosition.x, currentGridPosition.y);
	}

	/// <summary>
	/// The direction comes from comparing the freshly searched nextNode with currentGridPosition;
	/// this requires nextNode to have been set by an earlier search.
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
		// An empty list makes index 0 out of range, so the map needs a free inner cell.
		List<Vector2> mapCanFollow = getIndexArray();
			int index = UnityEngine.Random.Range(0,mapCanFollow.Count);
			Vector2 endPoint = mapCanFollow[index ];
			endGridPosition = new gridPosition((int)endPoint.x, (int)endPoint.y);
			updatePath();
		
	}
	public void playSound(int idsound){
		if(SoundManager.getInstance() != null){
			SoundManager.getInstance().PlaySound(idsound);
		}
		else{
			MonoBehaviour.print("null SOUND");
		}
	}
	List<Vector2> getIndexArray(){
		List<Vector2> listIndexCanWalk = new List<Vector2>();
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
		return listIndexCanWalk;
	}
	//END
	public void DisableObject(){
		// Lowers the shared enemy count once per call, then destroys the object.
		UserInfo.numEnemy--;
		Destroy(this.gameObject);
	}

}
