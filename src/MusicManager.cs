using UnityEngine;

/// <summary>
/// Plays the background track and keeps the music switch in PlayerPrefs, where 1 means music is on.
/// It lasts from the home scene on.
/// </summary>
public class MusicManager : SingletonBehaviour<MusicManager> {

	private AudioSource _audio;

	void Awake(){
		if(!KeepFirst()){
			return;
		}
		_audio = GetComponent<AudioSource>();
		setMusic(isMusic());
	}

	public int isMusic(){
		return PlayerPrefs.GetInt("music", 1);
	}

	public void setMusic(int music){
		PlayerPrefs.SetInt("music", music);
		if(music == 1){
			_audio.Play();
		}else{
			_audio.Stop();
		}
	}
}
