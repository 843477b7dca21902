/*
 * Returns a pooled explosion effect to ObjectPool NameSave.EffectTimer seconds after each enable,
 * first setting its AudioSource volume from SoundManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExplosionControl : MonoBehaviour {	
	
	void OnEnable(){
		AudioSource audioSource = GetComponent<AudioSource>();
		// Volume becomes 0 when isSound() returns 1 and 1 otherwise. With no AudioSource or no
		// SoundManager, the volume is left unchanged.
		if(audioSource != null && SoundManager.getInstance() != null){
			if(SoundManager.getInstance().isSound() == 1){
				audioSource.volume = 0f;
			}else{
				audioSource.volume = 1f;
			}
		}
		// Invoke finds the method by its name string, so renaming RealeaseMe silently stops the
		// release.
		Invoke("RealeaseMe",NameSave.EffectTimer);
	}

	void RealeaseMe(){
		SingletonBehaviour<ObjectPool>.Instance.PoolObject(this.gameObject);
	}

	IEnumerator MeonPlay(){
		yield return new WaitForSeconds(NameSave.EffectTimer);
		SingletonBehaviour<ObjectPool>.Instance.PoolObject(this.gameObject);
	}



}
