/*
 * Loads every GameObject under the Resources folder Map and instantiates the one at index level
 * minus 1 at (0, 7.2, 0) under this object's parent. The right mouse button destroys that
 * instance.
 */
using UnityEngine;

public class MapGeneration : MonoBehaviour {
	
	private GameObject[] _mapPrefab;
	private GameObject _mapLevel;
	
	void Awake(){
		_mapPrefab = Resources.LoadAll<GameObject>("Map");	
		_mapLevel = GenerateMapPrefab();
		
		if (_mapLevel == null)
			return;
		
		_mapLevel.transform.parent = this.transform.parent;
	}	
	
	void Update(){
		if(Input.GetMouseButtonDown(1)){
			DeleteMap();
		}
	}
	
	public GameObject GenerateMapPrefab(){
		// Level 1 takes the first loaded prefab, and the level must not exceed the number of
		// loaded prefabs.
		return Instantiate(_mapPrefab[UserInfo._Level-1],new Vector3(0,7.2f,0),Quaternion.identity);
	}
	
	public void DeleteMap(){
		if(_mapLevel != null){
			Destroy(_mapLevel);	
		}
	}
}
