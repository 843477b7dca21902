using UnityEngine;

/// <summary>
/// Plays the sound effects by id (0 click, 4 win, 5 failure, 6 death) and keeps the sound switch in
/// PlayerPrefs, where 1 means sound is off. It lasts from the home scene on.
/// </summary>
public class SoundManager : SingletonBehaviour<SoundManager> {

	public AudioClip[] sounds;
	private AudioSource _audio;

	public static SoundManager getInstance(){
		return Instance;
	}

	void Awake(){
		if(!KeepFirst()){
			return;
		}
		_audio = GetComponent<AudioSource>();
	}

	public void PlaySound(int id){
		if(isSound() == 0){
			_audio.clip = sounds[id];
			_audio.Play();
		}
	}

	public int isSound(){
		return PlayerPrefs.GetInt("sound", 0);
	}

	public void setSound(int sound){
		PlayerPrefs.SetInt("sound", sound);
	}
}
