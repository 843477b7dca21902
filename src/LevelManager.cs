/*
 * Builds the level scene from a grid in a text resource. Awake fills the static MapValue grid from
 * the file. Start picks a background and tile set by level, then lays out every cell and spawns
 * enemies and bosses from their cell codes. Last, it drops one pickup for each kind of bought item
 * on free interior cells. Cell codes are 0 free, 1 stone, 2 tile, 3 random item, 4 enemy and 5
 * boss. Every placement uses the same cell-to-world formula, so spawned objects line up with the
 * tiles.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour {
	
	private const float tileSize = 0.72f;
	public GameObject _GridBox;
	public GameObject[] _EnemyPrefrab;
	public GameObject[] _BossPrefrab;
	
	public SpriteRenderer _bgSprite;
	
	public Sprite[] bg_Sprite;
	
	/// <summary>
	/// Grid size comes from UtilsGame. ReadMap loops over these values, while CreateLevelMap uses
	/// MapValue's own lengths.
	/// </summary>
	private int xSize = UtilsGame.Width;
	private int ySize = UtilsGame.Height;
	
	/// <summary>
	/// Static and indexed [column, row], so other classes can read the current level's cells
	/// through getIndexEnemy. Each ReadMap overwrites it in place.
	/// </summary>
	public static int [,] MapValue = new int[UtilsGame.Width,UtilsGame.Height];
	
	public List<ItemLevel> _LevelItem = new List<ItemLevel>();

	/// <summary>
	/// Pool keys. Code 3 cells take any of them at random, while ObjectBuyItem uses the fixed
	/// indices 0, 3, 4, 5 and 6.
	/// </summary>
	private readonly string[] _itemName = new string[]{"item_bomb","item_coin","item_gift","item_kit","item_life","item_protect","item_time","item_ice"};
	
	[System.Serializable]
	public class ItemLevel{
		public GameObject _Bg_Tile;
		public GameObject _Stone;
		public GameObject _Tile;
	}

	/// <summary>
	/// Filling MapValue in Awake puts the grid in place before any Start in the scene reads it.
	/// </summary>
	void Awake(){
		ReadMap();
	}

	void Start () {
		// Levels outside 1 to 30 build nothing. The background uses sprite 0 below level 19,
		// sprite 1 for levels 19 to 25, and sprite 2 for levels 26 to 30.
		if(UserInfo._Level > 0 && UserInfo._Level <= 30){

			if(UserInfo._Level < 19){
				_bgSprite.sprite = bg_Sprite[0];
			}else if(UserInfo._Level >= 19 && UserInfo._Level <= 25){
				_bgSprite.sprite = bg_Sprite[1];
			}else{
				_bgSprite.sprite = bg_Sprite[2];
			}

			CreateLevelMap();
			// Runs after the map is built, so bought items go only to cells that are still 0.
			ObjectBuyItem();
		}
	}

	public void ReadMap(){
		// Needs a text resource for the current level. It must hold at least ySize rows separated
		// by '*', each with at least xSize comma-separated integers, or the loops throw. Spaces
		// are trimmed, so "0, 1" reads as 0 and 1.
		TextAsset textAsset = (TextAsset)Resources.Load("Map/level"+UserInfo._Level+"_output", typeof(TextAsset));
		string mapText = textAsset.text;
		string[] mapString = mapText.Split('*');
		
		// File row j becomes the second index of MapValue, and field i becomes the first.
		for(int j=0; j < ySize; j++){
			string[] cells = mapString[j].Split(',');
			for(int i=0; i < xSize; i++){
				MapValue[i,j] = int.Parse(cells[i].Trim());
			}
		}
	}

	public void CreateLevelMap(){
		GameObject mapLevel = new GameObject("MapLevel"+UserInfo._Level);
		mapLevel.transform.parent = this.gameObject.transform;

		ItemLevel _item = null;


		// Levels 20 to 24 use entry 2, and level 25 and up use entry 3. These bounds differ from
		// the background's, so level 25 pairs background 1 with tile set 3.
		if(UserInfo._Level <= 19){
			int itemIndex = UnityEngine.Random.Range(0,1);
			_item = _LevelItem[itemIndex];
		}else if(UserInfo._Level > 19 && UserInfo._Level < 25){
			_item = _LevelItem[2];
		}else if(UserInfo._Level >= 25){
			_item = _LevelItem[3];
		}

		for (var i = 0; i < MapValue.GetLength (0); ++i) {
			for (var j = 0; j < MapValue.GetLength (1); ++j) {
				// reversedIndex falls from the last row to 0 as j grows, and y = 7.2 - (gridY +
				// 0.72 * reversedIndex). With the grid at the origin, column 2 with reversedIndex
				// 3 lands at (1.44, 5.04). Raising _GridBox lowers the map, because its y is
				// subtracted.
				var reversedIndex = MapValue.GetLength(1) - 1 - j;
				
				// Every cell gets a background tile, whatever its code.
				GameObject bg_tile = Instantiate(_item._Bg_Tile);
				bg_tile.transform.position = new Vector2(_GridBox.transform.position.x + (tileSize * i), (7.2f - (_GridBox.transform.position.y + (tileSize * reversedIndex))));
				bg_tile.transform.parent = mapLevel.transform;
				
				// Code 1 adds a stone and code 3 a random pooled item, while code 2 is tested
				// separately and adds a tile. Cells coded 4 or 5 get only the background here;
				// their enemies and bosses are added below.
				if (MapValue[i,j] == 1) {
					GameObject stone = Instantiate(_item._Stone);
					stone.transform.position = new Vector2(_GridBox.transform.position.x + (tileSize * i), (7.2f - (_GridBox.transform.position.y + (tileSize * reversedIndex))));
					stone.transform.parent = mapLevel.transform;
				}else if(MapValue[i,j] == 3){
					GameObject item  = SingletonBehaviour<ObjectPool>.Instance.GetObjectForType(_itemName[Random.Range(0,_itemName.Length)],true);
					item.transform.position = new Vector2(_GridBox.transform.position.x + (tileSize * i), (7.2f - (_GridBox.transform.position.y + (tileSize * reversedIndex))));
					item.transform.parent = mapLevel.transform;				
				}

				if (MapValue[i,j] == 2) {
					GameObject tile = Instantiate(_item._Tile);
					tile.transform.position = new Vector2(_GridBox.transform.position.x + (tileSize * i), (7.2f - (_GridBox.transform.position.y + (tileSize * reversedIndex))));
					tile.transform.parent = mapLevel.transform;
				}


			}
		}

		List<Vector2>TmpListEnemy = getIndexEnemy(4);
		// Enemy count is set from the map for every level, when the map has enemies; otherwise the
		// old value stays.
		if(TmpListEnemy.Count > 0)
			UserInfo.numEnemy = TmpListEnemy.Count;
		// Below level 10, each enemy uses one of the first three prefabs and has an even chance of
		// setting bombs. It follows points with atLevel 1, so its moveSpeed rises by 0.2.
		if(UserInfo._Level < 10){
			for(int i=0;i<TmpListEnemy.Count;i++){				
				int TmpEnemy = UnityEngine.Random.Range(0,3);
				bool isBomb = UnityEngine.Random.Range(0,2) == 1;
				AddEnemy(TmpEnemy,(int)TmpListEnemy[i].x,(int)TmpListEnemy[i].y,1f,isBomb,false);
			}		
		}else if(UserInfo._Level >= 10){
			
			// With 8 enemies, Count/2 is 4, so TmpFollow is 0 to 3 and the first 1 to 4 enemies in
			// scan order follow the player. followLevel is also 0 to 3 here, and it is capped at
			// 5.
			int TmpFollow = UnityEngine.Random.Range(0,TmpListEnemy.Count/2);
			// This fails only for an empty list, since TmpFollow never exceeds Count/2.
			if(TmpFollow < TmpListEnemy.Count){
				int followLevel = UnityEngine.Random.Range(0,TmpListEnemy.Count/2);
				if(followLevel > 5)
					followLevel = 5;
				
				for(int i=0;i<TmpListEnemy.Count;i++){
					if(i <= TmpFollow){
						int TmpEnemy = UnityEngine.Random.Range(0,5);
						bool isBomb = UnityEngine.Random.Range(0,2) == 1;
						AddEnemy(TmpEnemy,(int)TmpListEnemy[i].x,(int)TmpListEnemy[i].y,followLevel,isBomb,true);
					}else{
						int TmpEnemy = UnityEngine.Random.Range(0,5);
						bool isBomb = UnityEngine.Random.Range(0,2) == 1;
						AddEnemy(TmpEnemy,(int)TmpListEnemy[i].x,(int)TmpListEnemy[i].y,followLevel,isBomb,false);
					}
				}	
			}
		}
		
		List<Vector2> boss = getIndexEnemy(5);
		if(boss.Count > 0)
			UserInfo.numBoss = boss.Count;
		for(int i=0;i<boss.Count;i++){
			int bossType = UnityEngine.Random.Range(0,_BossPrefrab.Length - 1);
			AddBoss(bossType,(int)boss[i].x,(int)boss[i].y);
		}

	}

	/// <summary>
	/// For each bought kind with a positive count, marks one random free interior cell as 3 and
	/// drops one pickup there: shield as item_protect, then bomb, defuse as item_kit, timer and
	/// life. Marking removes the cell from getIndexArray, so later kinds pick other cells. A count
	/// above 1 still places a single pickup.
	/// </summary>
	void ObjectBuyItem(){
		if(UserInfo.pShield > 0){
			List<Vector2> listIndex = getIndexArray();
			if(listIndex.Count > 0){
				int index = UnityEngine.Random.Range(0,listIndex.Count-1);
				Vector2 vItem = listIndex[index];
				MapValue[(int)(vItem.x),(int)vItem.y] = 3;
				
				GameObject item  = SingletonBehaviour<ObjectPool>.Instance.GetObjectForType(_itemName[5],true);
				// The pickup goes on the marked cell, placed as CreateLevelMap places that cell.
				item.transform.position = new Vector2(_GridBox.transform.position.x + (tileSize * vItem.x),7.2f - (_GridBox.transform.position.y + (tileSize * (9 - (int)vItem.y))));	
			}

		}
		
		if(UserInfo.pBomb > 0){
			List<Vector2> listIndex = getIndexArray();
			if(listIndex.Count > 0){
				int index = UnityEngine.Random.Range(0,listIndex.Count-1);
				Vector2 vItem = listIndex[index];
				MapValue[(int)(vItem.x),(int)vItem.y] = 3;

				GameObject item  = SingletonBehaviour<ObjectPool>.Instance.GetObjectForType(_itemName[0],true);
				item.transform.position = new Vector2(_GridBox.transform.position.x + (tileSize * vItem.x),7.2f - (_GridBox.transform.position.y + (tileSize * (9 - (int)vItem.y))));	
			}

		}
		
		if(UserInfo.tDefuse > 0){
			List<Vector2> listIndex = getIndexArray();
			if(listIndex.Count > 0){
				int index = UnityEngine.Random.Range(0,listIndex.Count-1);
				Vector2 vItem = listIndex[index];
				MapValue[(int)(vItem.x),(int)vItem.y] = 3;

				GameObject item  = SingletonBehaviour<ObjectPool>.Instance.GetObjectForType(_itemName[3],true);
				item.transform.position = new Vector2(_GridBox.transform.position.x + (tileSize * vItem.x),7.2f - (_GridBox.transform.position.y + (tileSize * (9 - (int)vItem.y))));	
			}

		}

		if(UserInfo.pTimer > 0){
			List<Vector2> listIndex =  getIndexArray();
			if(listIndex.Count > 0){
				int index = UnityEngine.Random.Range(0,listIndex.Count - 1);
				Vector2 vItem = listIndex[index];
				MapValue[(int)(vItem.x),(int)vItem.y] = 3;

				GameObject item  = SingletonBehaviour<ObjectPool>.Instance.GetObjectForType(_itemName[6],true);
				item.transform.position = new Vector2(_GridBox.transform.position.x + (tileSize * vItem.x),7.2f - (_GridBox.transform.position.y + (tileSize * (9 - (int)vItem.y))));				
			}

		}

		if(UserInfo.pLife > 0){
			List<Vector2> listIndex =  getIndexArray();
			if(listIndex.Count > 0){
				int index = UnityEngine.Random.Range(0,listIndex.Count - 1);
				Vector2 vItem = listIndex[index];
				MapValue[(int)(vItem.x),(int)vItem.y] = 3;

				GameObject item  = SingletonBehaviour<ObjectPool>.Instance.GetObjectForType(_itemName[4],true);
				item.transform.position = new Vector2(_GridBox.transform.position.x + (tileSize * vItem.x),7.2f - (_GridBox.transform.position.y + (tileSize * (9 - (int)vItem.y))));				
			}

		}

	}

	/// <summary>
	/// atLevel sets the follow distance and adds atLevel/5 to moveSpeed, so followLevel 3 adds 0.6.
	/// The index must be within _EnemyPrefrab.
	/// </summary>
	void AddEnemy(int index, int x,int y,float atLevel,bool isBomb,bool isFollowPlayer){
		// 9 - y flips the file's top-down row, so the enemy stands on its cell as CreateLevelMap
		// places it.
		Vector2 posEnemy = new Vector2(_GridBox.transform.position.x + (tileSize * x),7.2f - (_GridBox.transform.position.y + (tileSize * (9 - y))));
		GameObject enemy = Instantiate(_EnemyPrefrab[index],posEnemy,Quaternion.identity);
		if(enemy!=null){
			EnemyAStar ene = enemy.GetComponent<EnemyAStar>();
			if(ene!= null){
				if(isFollowPlayer){
					ene._FollowTyper = EnemyAStar.FollowTypePlayer.FollowPlayer;
					ene.distanceFollowPlayer = atLevel;
					ene.moveSpeed +=atLevel/5; 
				}else{
					ene._FollowTyper = EnemyAStar.FollowTypePlayer.FollowPoint;
					ene.moveSpeed +=atLevel/5; 
				}

				ene.isSetupBoomb = isBomb;
			}
			enemy.transform.parent = this.gameObject.transform;
		}
	}

	void AddBoss(int index,int x,int y){
		Vector2 posEnemy = new Vector2(_GridBox.transform.position.x + (tileSize * x),7.2f - (_GridBox.transform.position.y + (tileSize * (9 - y))));
		GameObject enemyBoss = Instantiate(_BossPrefrab[index],posEnemy,Quaternion.identity);
		enemyBoss.transform.parent = this.gameObject.transform;

		BossAStar boss = enemyBoss.GetComponent<BossAStar>();
		if(boss != null){
			boss.moveSpeed += UserInfo._Level/20;
		}
	}

	/// <summary>
	/// Collects interior cells still coded 0 as (column, row); border rows and columns are skipped.
	/// </summary>
	private List<Vector2> getIndexArray (){
		List<Vector2> TmpListVector2 = new List<Vector2> ();
		
		for (int i=1; i<MapValue.GetLength(0)-1; i++) {
			for (int j=1; j<MapValue.GetLength(1)-1; j++) {
				
				if (MapValue [i, j] == 0) {
					Vector2 TmpVector2 = new Vector2(i, j);
					TmpListVector2.Add (TmpVector2);
				}
				
			}
		}
		return TmpListVector2;
	}
	

	/// <summary>
	/// Uses the same interior scan for any code, so enemy or boss codes on the border never spawn
	/// anything.
	/// </summary>
	public static List<Vector2> getIndexEnemy (int value)
	{
		List<Vector2> TmpListVector2 = new List<Vector2>();
		
		for(int i=1;i < MapValue.GetLength(0)-1;i++){
			for(int j=1;j < MapValue.GetLength(1)-1;j++){
				
				if(MapValue[i,j] == value){
					Vector2 TmpVector2 = new Vector2(i, j);
					TmpListVector2.Add(TmpVector2);
				}
				
			}
		}
		return TmpListVector2;
	}
}
