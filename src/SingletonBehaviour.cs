using UnityEngine;

/// <summary>
/// Gives a script a static Instance: the scene's active T, found on first use and again once that
/// one is destroyed.
/// </summary>
public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour {

	private static T _instance;

	public static T Instance{
		get{
			if(_instance == null){
				_instance = FindObjectOfType(typeof(T)) as T;
			}
			return _instance;
		}
	}

	/// <summary>
	/// Keeps the first instance from one scene to the next and destroys any later copy; false for
	/// a copy.
	/// </summary>
	protected bool KeepFirst(){
		if(Instance != this){
			Destroy(this.gameObject);
			return false;
		}
		DontDestroyOnLoad(this.gameObject);
		return true;
	}
}
