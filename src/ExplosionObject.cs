/*
 * A breakable block that rolls one reward when it starts. When a collider tagged bomb_collider
 * touches it, it spawns the matching pooled pickup at its position. It then deactivates itself and
 * spawns a pooled explosion in the same spot. Every object is taken from ObjectPool by its name
 * key.
 */
using UnityEngine;

public class ExplosionObject : MonoBehaviour {

	/// <summary>
	/// Start overwrites this field, so a value set in the Inspector does not survive once the
	/// object starts.
	/// </summary>
	public RewardType Reward = RewardType.Coin;

	public enum RewardType{
		Emty,Coin,Life,Shield,Kit,Gift,Time
	}


	void Start () {
		// Range(0,20) yields 0 to 19. Values 0 to 6 pick each type once, so every real reward has
		// a 5% chance, and Emty takes 0 plus 7 to 19, which is 70%.
		int random = Random.Range(0,20);
		switch (random) {
		case 0:
			Reward = RewardType.Emty;
			break;
		case 1:
			Reward = RewardType.Coin;
			break;
		case 2:
			Reward = RewardType.Life;
			break;
		case 3:
			Reward = RewardType.Shield;
			break;
		case 4:
			Reward = RewardType.Kit;
			break;
		case 5:
			Reward = RewardType.Gift;
			break;
		case 6:
			Reward = RewardType.Time;
			break;
		default:
			Reward = RewardType.Emty;
			break;
		}
	}

	void OnTriggerEnter2D(Collider2D c){
		if(c.gameObject.tag == "bomb_collider"){
			// Emty has no case, so nothing drops for it and only the explosion appears.
			switch (Reward) {
			case RewardType.Coin :
				GameObject newcoin  = SingletonBehaviour<ObjectPool>.Instance.GetObjectForType("item_coin",true);
				newcoin.transform.position = this.transform.position;
				break;
			case RewardType.Life:
				GameObject newLife  = SingletonBehaviour<ObjectPool>.Instance.GetObjectForType("item_life",true);
				newLife.transform.position = this.transform.position;
				break;
			case RewardType.Shield:
				GameObject newShield  = SingletonBehaviour<ObjectPool>.Instance.GetObjectForType("item_protect",true);
				newShield.transform.position = this.transform.position;
				break;
			case RewardType.Kit:
				GameObject newKit  = SingletonBehaviour<ObjectPool>.Instance.GetObjectForType("item_kit",true);
				newKit.transform.position = this.transform.position;
				break;
			case RewardType.Gift:
				GameObject newGift  = SingletonBehaviour<ObjectPool>.Instance.GetObjectForType("item_gift",true);
				newGift.transform.position = this.transform.position;
				
				break;
			case RewardType.Time:
				GameObject newTime  = SingletonBehaviour<ObjectPool>.Instance.GetObjectForType("item_time",true);
				newTime.transform.position = this.transform.position;
				break;
			}
			// Deactivating stops further triggers. The explosion is still placed from this
			// transform, which can be read while the object is inactive.
			this.gameObject.SetActive(false);

			GameObject newExplo  = SingletonBehaviour<ObjectPool>.Instance.GetObjectForType("ExploObj",true);
			newExplo.transform.position = this.transform.position;
			
		}
	}
}
