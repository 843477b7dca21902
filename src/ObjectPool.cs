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
				pooledObjects[i].Add(NewPooled(i));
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
	/// Takes the object back: it is let go and a fresh copy of its prefab waits in its place, so every
	/// copy handed out starts anew. Pooled copies placed under it, as a blast's effects, go back with
	/// it. An object already inactive, as one taken back before, is ignored.
	/// </summary>
	public void PoolObject(GameObject obj){
		if(!obj.activeSelf){
			return;
		}
		for(int c = obj.transform.childCount - 1; c >= 0; c--){
			PoolObject(obj.transform.GetChild(c).gameObject);
		}
		int i = IndexOf(obj.name);
		obj.SetActive(false);
		Destroy(obj);
		if(i >= 0){
			pooledObjects[i].Add(NewPooled(i));
		}
	}

	GameObject NewObject(int index){
		GameObject obj = Instantiate(objectPrefabs[index]);
		obj.name = objectPrefabs[index].name;
		return obj;
	}

	GameObject NewPooled(int index){
		GameObject obj = NewObject(index);
		obj.SetActive(false);
		obj.transform.parent = containerObject.transform;
		return obj;
	}

	int IndexOf(string objectType){
		return System.Array.FindIndex(objectPrefabs, prefab => prefab.name == objectType);
	}
}
