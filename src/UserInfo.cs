using UnityEngine;
using Facebook.Unity;

/// <summary>
/// The player's profile and counters. Gold, blast reach, bought items and the Facebook id are kept
/// in PlayerPrefs; lives, bombs and defuse kits are the stock of the game in play.
/// </summary>
public static class UserInfo {

	public static int userLifes = 5;
	public static int userBomb = 10;
	public static int userDefuse = 3;
	public static int numEnemy;
	public static int numBoss;
	public static int _Level = 1;
	public static int update_Bomb = 1;
	public static int pShield, pBomb, tDefuse, pTimer, pLife;
	public static float pGold;
	public static string name = "";
	public static string id = "";

	private static readonly string[] itemKeys = new string[]{"pShield","pBomb","tDefuse","pTimer","pLife"};

	/// <summary>
	/// The stored profile is loaded the first time UserInfo is used, so "home" starts from it.
	/// </summary>
	static UserInfo(){
		initUserInfo();
	}

	public static bool isLogin{
		get { return FB.IsLoggedIn; }
	}

	/// <summary>
	/// Set by every log-in attempt and kept, so auto-log-in runs only until the first attempt.
	/// </summary>
	public static bool installFacebook{
		get { return PlayerPrefs.GetInt("installFacebook") == 1; }
		set { PlayerPrefs.SetInt("installFacebook", value ? 1 : 0); }
	}

	/// <summary>
	/// Loads the stored profile and clears the enemy and boss counts for the level about to be built.
	/// </summary>
	public static void initUserInfo(){
		pGold = PlayerPrefs.GetFloat("gold");
		update_Bomb = PlayerPrefs.GetInt("update_Bomb", 1);
		pShield = PlayerPrefs.GetInt(itemKeys[0]);
		pBomb = PlayerPrefs.GetInt(itemKeys[1]);
		tDefuse = PlayerPrefs.GetInt(itemKeys[2]);
		pTimer = PlayerPrefs.GetInt(itemKeys[3]);
		pLife = PlayerPrefs.GetInt(itemKeys[4]);
		numEnemy = 0;
		numBoss = 0;
	}

	public static void SaveGold(float gold){
		pGold = gold;
		PlayerPrefs.SetFloat("gold", gold);
	}

	/// <summary>
	/// The stored Facebook id, "" when none is stored.
	/// </summary>
	public static string getIDUser(){
		return PlayerPrefs.GetString("id", "");
	}

	/// <summary>
	/// Stores a fresh default profile under the new UserInfo.id.
	/// </summary>
	public static void installUserInfor(){
		PlayerPrefs.SetString("id", id);
		PlayerPrefs.SetFloat("gold", 0);
		PlayerPrefs.SetInt("update_Bomb", 1);
		foreach(string key in itemKeys){
			PlayerPrefs.SetInt(key, 0);
		}
	}
}
