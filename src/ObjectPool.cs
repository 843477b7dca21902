using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps ready copies of prefabs by name. Each prefab gets its buffer of copies in Awake, so they
/// are there before any Start asks for one; copies of an inactive prefab wake when handed out.
/// </summary>
public class ObjectPool : SingletonBehaviour<ObjectPool> {

	public GameObject[] objectPrefabs;
	// Copies to make of the prefab at the same index; defaultBufferAmount past the end.
	public int[] amountToBuffer = new int[0];
	public int defaultBufferAmount = 3;

	private List<GameObject>[] pooledObjects;
	private GameObject containerObject;

	void Awake(){
		containerObject = new GameObject("ObjectPool");
		pooledObjects = new List<GameObject>[objectPrefabs.Length];
		for(int i = 0; i < objectPrefabs.Length; i++){
			pooledObjects[i] = new List<GameObject>();
			int amount = i < amountToBuffer.Length ? amountToBuffer[i] : defaultBufferAmount;
			for(int n = 0; n < amount; n++){
				PoolObject(NewObject(i));
			}
		}
	}

	/// <summary>
	/// Hands out a pooled copy, made active. When none is left it makes a new copy, unless
	/// onlyPooled, and then gives null.
	/// </summary>
	public GameObject GetObjectForType(string objectType, bool onlyPooled){
		int i = IndexOf(objectType);
		if(i < 0){
			return null;
		}
		if(pooledObjects[i].Count > 0){
			GameObject pooled = pooledObjects[i][0];
			pooledObjects[i].RemoveAt(0);
			pooled.transform.parent = null;
			pooled.SetActive(true);
			return pooled;
		}
		if(onlyPooled){
			return null;
		}
		GameObject obj = NewObject(i);
		obj.SetActive(true);
		return obj;
	}

	/// <summary>
	/// Deactivates the object and keeps it for reuse under its prefab's name; an object pooled twice
	/// is kept once.
	/// </summary>
	public void PoolObject(GameObject obj){
		obj.SetActive(false);
		obj.transform.parent = containerObject.transform;
		int i = IndexOf(obj.name);
		if(i >= 0 && !pooledObjects[i].Contains(obj)){
			pooledObjects[i].Add(obj);
		}
	}

	GameObject NewObject(int index){
		GameObject obj = Instantiate(objectPrefabs[index]);
		obj.name = objectPrefabs[index].name;
		return obj;
	}

	int IndexOf(string objectType){
		return System.Array.FindIndex(objectPrefabs, prefab => prefab.name == objectType);
	}
}
