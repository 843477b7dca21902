/*
 * Follows the same cycle as ExplosionControl: each enable sets the AudioSource volume from
 * SoundManager and, NameSave.EffectTimer seconds later, pools the object again.
 */
using UnityEngine;

public class ExplosionEnemyControl : MonoBehaviour {

	void OnEnable(){
		AudioSource audioSource = GetComponent<AudioSource>();
		if(audioSource != null && SoundManager.getInstance() != null){
			if(SoundManager.getInstance().isSound() == 1){
				audioSource.volume = 0f;
			}else{
				audioSource.volume = 1f;
			}
		}
		Invoke("RealeaseMe",NameSave.EffectTimer);
	}

	void RealeaseMe(){
		SingletonBehaviour<ObjectPool>.Instance.PoolObject(this.gameObject);
	}


}
