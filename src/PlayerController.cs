using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player. The static lists hold the bombs on the field, the player's and the enemies'; the
/// enemies stand still while isHardening is true.
/// </summary>
public class PlayerController : MonoBehaviour {

	public static List<GameObject> LstBombPlayer = new List<GameObject>();
	public static List<GameObject> LsBombEnemy = new List<GameObject>();
	public bool isHardening;

	/// <summary>
	/// The bomb button: plants a "Bomb" from the pool at the player's position and uses one of the
	/// player's bombs. With none left, or none in the pool, it plants nothing.
	/// </summary>
	public void PlantBomb(){
		if(UserInfo.userBomb <= 0){
			return;
		}
		GameObject bomb = ObjectPool.Instance.GetObjectForType("Bomb", true);
		if(bomb != null){
			UserInfo.userBomb--;
			bomb.transform.position = transform.position;
			LstBombPlayer.Add(bomb);
			// IndexAdd is the bomb's own id, as the enemies do for theirs.
			bomb.GetComponent<BombController>().IndexAdd = bomb.GetInstanceID();
		}
	}
}
