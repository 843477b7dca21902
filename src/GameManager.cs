/*
 * Runs one round of play through the static _type state. While the state is PLAYING, Update counts
 * GameTime down, refreshes the HUD texts from UserInfo, and ends the round on time, lives or
 * cleared enemies. OverGame and WinGame set IDLE at once, which stops Update, then show their
 * panel a second later and save gold. The remaining public methods are button handlers for pause,
 * shop, scene changes, ads and the sound and music toggles; most play click sound 0 first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

	public enum TYPE_GAME{
		IDLE,PLAYING,PAUSE,WINNER,FAILURE,SHOP
	}

	/// <summary>
	/// Static, so it is shared across scenes and reloads. Any value other than PLAYING freezes the
	/// timer, the HUD and the end checks.
	/// </summary>
	public static TYPE_GAME _type = TYPE_GAME.PLAYING;

	public GameObject _Winner, _Failure, _Pause, _Waiting, _Shop, _Exitgame;
	public Text _txt_Lifes, _txt_Golf, _txt_Bomb, _txt_TDefuse, _txt_timer;
	public GameObject _btn_defuse;

	public float GameTime = 180f;

	/// <summary>
	/// Assigned in Start, so getInstance returns null until this component's Start has run.
	/// </summary>
	private static GameManager _Instance;

	public static GameManager getInstance(){
		return _Instance;
	}

	void Awake(){
		UserInfo.initUserInfo();
	}

	// Use this for initialization
	void Start () {
		_Instance = this;
		_type = TYPE_GAME.PLAYING;
	}
	
	// Update is called once per frame
	void Update () {
		if(_type == TYPE_GAME.PLAYING){

			GameTime -= Time.deltaTime;

			setBomb();
			setGold();
			setLife();
			setTDefuse();
			TimerGame();

			// Losing is tested first, so running out of time or lives on the same frame the last
			// enemy dies counts as a loss.
			if(GameTime < 0f || UserInfo.userLifes <= 0 ){
				OverGame();
			}else if(UserInfo.numEnemy <= 0 && UserInfo.numBoss <= 0){
				WinGame();
			}

			if(UserInfo.userDefuse > 0){
				_btn_defuse.SetActive(true);
			}else{
				_btn_defuse.SetActive(false);
			}

			// Opening the exit dialog sets PAUSE, which stops this whole block, this key check
			// included, until something sets PLAYING again.
			if(Input.GetKeyDown(KeyCode.Escape)){
				playSound(0);
				if(!_Exitgame.activeInHierarchy){
					_type = TYPE_GAME.PAUSE;
					myDialog dialog = _Exitgame.GetComponent<myDialog>();
					dialog._messenger.text = "Do you want exit game play?";
					_Exitgame.SetActive(true);
				}
			}
		}
	}

	public void resumeGame(){
		if(_type != TYPE_GAME.PLAYING){
			_type = TYPE_GAME.PLAYING;
			_Pause.SetActive(false);
		}
	}

	/// <summary>
	/// The failure screen appears after a one-second delay; the state is IDLE until then, so the
	/// end is played once.
	/// </summary>
	public void OverGame(){
		_type = TYPE_GAME.IDLE;
		playSound(5);
		StartCoroutine(TimerShowFailure(1f));
	}

	public void WinGame(){
		_type = TYPE_GAME.IDLE;
		playSound(4);
		StartCoroutine(TimerShowWinner(1f));
	}

	public void PauseGame(){
		if(_Pause != null && !_Pause.activeInHierarchy){
			_type = TYPE_GAME.PAUSE;
			_Pause.SetActive(true);
		}
	}

	/// <summary>
	/// A zero timeScale also stops Time.deltaTime from advancing and stalls WaitForSeconds, so the
	/// countdown and the delayed end panels wait too.
	/// </summary>
	public void SetTimeScale(){
		Time.timeScale = 0f;
	}

	public void setLife(){
		this._txt_Lifes.text = string.Empty + UserInfo.userLifes;
	}

	public void setGold(){
		// The int cast drops any fraction of pGold before display.
		this._txt_Golf.text = string.Empty + (int)UserInfo.pGold;
	}

	public void setBomb(){
		this._txt_Bomb.text = string.Empty + UserInfo.userBomb;
	}

	public void setTDefuse(){
		this._txt_TDefuse.text = string.Empty + UserInfo.userDefuse;
	}

	public void TimerGame(){
		// GameTime 125.7 gives Floor(2.095) = 2 minutes and Floor(5.7) = 5 seconds, shown as
		// 02:05. The starting 180 shows 03:00.
		string mins = Mathf.Floor(GameTime / 60).ToString("00");
		string secs = Mathf.Floor(GameTime % 60).ToString("00");
		
		this._txt_timer.text = mins + ":"+secs;
	}

	public string mathTimer(){
		string mins = Mathf.Floor(GameTime / 60).ToString("00");
		string secs = Mathf.Floor(GameTime % 60).ToString("00");
		return mins + ":" + secs;
	}

	public void BackHome(GameObject obj){

		playSound(0);

		if(obj != null){
			obj.SetActive(false);
			StartCoroutine(changScene(0));
		}
	}

	public void ResetGame(){
		playSound(0);

		// Restores the carried counts before the reload; the reloaded scene's Start sets the state
		// back to PLAYING.
		UserInfo.userLifes = 5;
		UserInfo.userBomb = 10;
		UserInfo.userDefuse = 3;

		setLife();
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public void ShowShopGame(GameObject obj){

		playSound(0);

		if(obj != null && _Shop != null && !_Shop.activeInHierarchy){
			_type = TYPE_GAME.SHOP;
			_Shop.SetActive(true);
		}
	}

	public void replyGame(int scene){
		playSound(0);
		// Negative scene indices are ignored.
		if(scene > -1 ){
			StartCoroutine(changScene(scene));
		}
	}

	public void ShareFacebook(){
		playSound(0);
		if(FaceManager.getInstance() != null){
			FaceManager.getInstance().Share();
		}else{
			print("FaceManager null");
		}
	}

	public void ShowVideoAdmod(int type){
		playSound(0);
		if(AdmodManager.getInstance() != null){
			// Cases 1 and 2 show an interstitial with false, case 3 with true, and case 4 plays an
			// AdColony video. Case 0 and unknown values do nothing, and even case 4 needs
			// AdmodManager to exist.
			switch (type) {
			case 0:				
				break;
			case 1:
				AdmodManager.getInstance().showInterstitial(false);
				break;
			case 2:
				AdmodManager.getInstance().showInterstitial(false);
				break;
			case 3:				
				AdmodManager.getInstance().showInterstitial(true);
				break;
			case 4:
				if(ADCAdManager.Instance != null){
					ADCAdManager.ShowVideoAdcolony();
				}
				break;
			}
		}else{
			print("Chưa khởi tạo AdmodManager");
		}

	}

	public void Next(int scene){
		playSound(0);
		if(scene > -1 ){
			StartCoroutine(changScene(scene));
		}
	}
	
	public void playSound(int idsound){
		if(SoundManager.getInstance() != null){
			SoundManager.getInstance().PlaySound(idsound);
		}else{
			print("null SOUND");
		}
	}

	public void Music(GameObject off){
		if(MusicManager.Instance != null){
			SoundManager.getInstance().PlaySound(0);
			int isMusic = MusicManager.Instance.isMusic ();
			// When music reads 1, it is set to 0 and the off object is shown; otherwise music is
			// set to 1 and the off object is hidden.
			if (isMusic == 1) {
				MusicManager.Instance.setMusic (0);		
				off.SetActive(true);
			} else {
				MusicManager.Instance.setMusic (1);
				off.SetActive(false);
			}
		}
	}
	
	public void Sound(GameObject off) {		
		int issound = SoundManager.getInstance().isSound();
		// When sound reads 1, it is set to 0, a click plays and the off object is hidden.
		// Otherwise it is set to 1 and the off object is shown, the opposite pairing to Music.
		if (issound == 1) {
			SoundManager.getInstance().setSound(0);
			SoundManager.getInstance().PlaySound(0);	
			off.SetActive(false);
		} else {
			SoundManager.getInstance().setSound(1);	
			off.SetActive(true);
		}
	}
	
	IEnumerator changScene(int scene){
		// Shows the waiting overlay, if any, before starting the asynchronous load by build index.
		if(_Waiting != null){
			_Waiting.SetActive(true);
		}
		AsyncOperation async = Application.LoadLevelAsync(scene);             
		while(async.isDone){            
			print ("isDone: " + async.isDone);
		}
		yield return null;
	}

	public void showRateGame(){
		playSound(0);
		Application.OpenURL("market://details?id=com.Dorraria.BomberCity");
	}


	IEnumerator TimerShowFailure(float timer){
		yield return new WaitForSeconds(timer);
		// The inactive-panel check keeps a second call from showing the panel again or saving gold
		// twice.
		if(_Failure != null && !_Failure.activeInHierarchy){
			_type = TYPE_GAME.FAILURE;
			_Failure.SetActive(true);
			UserInfo.SaveGold(UserInfo.pGold);
		}
	}

	IEnumerator TimerShowWinner(float timer){
		yield return new WaitForSeconds(timer);
		if(_Winner != null && !_Winner.activeInHierarchy){
			_type = TYPE_GAME.WINNER;
			_Winner.SetActive(true);
			UserInfo.SaveGold(UserInfo.pGold);
		}
	}
}
