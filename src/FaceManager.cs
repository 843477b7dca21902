/*
 * Wraps the Facebook SDK for login, friend invites and sharing, each as a chain of callbacks.
 * Start keeps one persistent instance and initialises the SDK, which may lead to an automatic
 * login. A read login goes to LoginCallback and then a first_name request whose NameCallback loads
 * or reinstalls local user data and refreshes the gold label. InviteGame goes, through a login if
 * needed, to FriendCallback, which fills the friend list; Share posts a feed story, asking for
 * publish permission first when not logged in, and CallbackShare rewards a successful post with
 * gold.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class FaceManager : MonoBehaviour
{
    public bool isAutoLogin;
    public Text mUsername;
    public GameObject _FrameUser;

    public GameObject _listFriend;
    public GameObject _prefrabItem;

    /// <summary>
    /// Holds only the latest login or name-callback message for printing; no decision reads it.
    /// </summary>
    string lastResponse = "";

    private static FaceManager _Instance;

    public FaceManager()
    {

    }

    public static FaceManager getInstance()
    {

        // This is null until a FaceManager has run Start.
        return _Instance;
    }

    void Start()
    {
        // assign the singleton instance
        if (_Instance == null)
        {
            // make this object persistent!

            DontDestroyOnLoad(this.gameObject);

            _Instance = this;

        }
        else if (_Instance != this)
        {

            // found duplicate instance; get rid of it!

            Destroy(this.gameObject);
            // Returning here keeps a duplicate from calling FB.Init a second time.
            return;
        }
        CallFBInit();
    }


    void Update()
    {
    }


    private void CallFBInit()
    {

        // OnInitComplete runs once the SDK is ready; OnHideUnity is told when the game is shown or
        // hidden.
        FB.Init(OnInitComplete, OnHideUnity);
    }


    private void OnInitComplete()
    {
        Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
        // Automatic login runs only when enabled on this component and UserInfo.installFacebook is
        // still false; CallFBLogin sets that flag.
        if (isAutoLogin && !UserInfo.installFacebook)
        {
            CallFBLogin();
        }
    }


    private void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Is game showing? " + isGameShown);
    }

    public void CallFBLogin()
    {
        // Skipped entirely when UserInfo.isLogin is true. installFacebook is set as soon as the
        // request is sent, whatever the callback later reports.
        if (!UserInfo.isLogin)
        {
            List<string> perms = new List<string>();
            perms.Add("public_profile");
            perms.Add("email");
            perms.Add("user_friends");
            FB.LogInWithReadPermissions(perms, LoginCallback);
            UserInfo.installFacebook = true;
        }
    }

    public void CallFBLoginForPublish()
    {
        List<string> perms = new List<string>();
        perms.Add("publish_actions");
        // On success LoginPublishCallback calls Share again, which then posts.
        FB.LogInWithPublishPermissions(perms, LoginPublishCallback);
    }

    public void InviteGame()
    {
        // If logged in, the friends are fetched at once; otherwise a read login comes first, and
        // LoginInviteCallback fetches them only on success, so a failed or cancelled login shows
        // no list.
        if (FB.IsLoggedIn)
        {
            FB.API("me/friends", HttpMethod.GET, FriendCallback);
        }
        else
        {
            List<string> perms = new List<string>();
            perms.Add("public_profile");
            perms.Add("email");
            perms.Add("user_friends");
            FB.LogInWithReadPermissions(perms, LoginInviteCallback);
            UserInfo.installFacebook = true;
        }
    }

    private void CallFBLogout()
    {
        FB.LogOut();
    }

    public void Share()
    {
        if (FB.IsLoggedIn)
        {
            // The post text follows the device language: Vietnamese gets the Vietnamese text and
            // every other language the English one; both report to CallbackShare.
            if (Application.systemLanguage != SystemLanguage.Vietnamese)
            {
                FB.FeedShare(string.Empty, new Uri("https://play.google.com/store/apps/details?id=com.Dorraria.BomberCity"), "Bomer City: Save the City", "Bomer City: Save the City", "Super Hero BomberMan, let collect the huge explosive bomb to prevent the zombie from taking over the city.Let download the “Bomber City- Bomber Man City Rescue” to have the most fun and enjoyable time !!!", new Uri("http://i.imgur.com/rKXoGuW.png"), string.Empty, CallbackShare);
            }
            else
            {
                FB.FeedShare(string.Empty, new Uri("https://play.google.com/store/apps/details?id=com.Dorraria.BomberCity"), "Bomer City: BomberMan Giải cứu thành phố", "Bomer City: BomberMan Giải cứu thành phố", "Anh hùng BomberMan hãy thu thập những quả bom có sức mạnh lớn hơn, có sức tàn phá mãnh liệt hơn để có thể chặn đứng những con Zombie xâm hại đến thành phố.. Hãy trải nghiệm nào !!!", new Uri("http://i.imgur.com/rKXoGuW.png"), string.Empty, CallbackShare);
            }
        }
        else
        {
            // If the publish login fails or is cancelled, nothing is posted.
            CallFBLoginForPublish();
        }
    }

    /// <summary>
    /// The three login callbacks follow one pattern: an error or a not-logged-in result is only
    /// recorded in lastResponse and printed, while success hides _FrameUser and moves on to that
    /// flow's next step.
    /// </summary>
    private void LoginInviteCallback(IResult result)
    {
        if (result.Error != null)
        {
            lastResponse = "Error Response:\n" + result.Error;
        }
        else if (!FB.IsLoggedIn)
        {
            lastResponse = ("Login Failure");
        }
        else
        {
            lastResponse = ("Login was successful!");

            if (_FrameUser != null)
            {
                _FrameUser.SetActive(false);
            }
            FB.API("me/friends", HttpMethod.GET, FriendCallback);
        }
        MonoBehaviour.print("lastResponse: " + lastResponse);
    }

    private void LoginPublishCallback(IResult result)
    {
        if (result.Error != null)
        {
            lastResponse = "Error Response:\n" + result.Error;
        }
        else if (!FB.IsLoggedIn)
        {
            lastResponse = ("Login Failure");
        }
        else
        {
            lastResponse = ("Login was successful!");

            if (_FrameUser != null)
            {
                _FrameUser.SetActive(false);
            }
            Share();
        }
        MonoBehaviour.print("lastResponse: " + lastResponse);
    }

    private void LoginCallback(IResult result)
    {
        if (result.Error != null)
        {
            lastResponse = "Error Response:\n" + result.Error;
        }
        else if (!FB.IsLoggedIn)
        {
            lastResponse = ("Login Failure");
        }
        else
        {
            lastResponse = ("Login was successful!");

            if (_FrameUser != null)
            {
                _FrameUser.SetActive(false);
            }
            // Asks the Graph API for first_name; NameCallback also reads id from the same
            // response.
            FB.API("/me?fields=first_name", HttpMethod.GET, NameCallback);
        }
        MonoBehaviour.print("lastResponse: " + lastResponse);
    }


    private void NameCallback(IResult result)
    {
        Debug.Log("fbname: " + result.RawResult);
        if (result.Error != null)
        {
            lastResponse = "Error Response:\n" + result.Error;
        }
        else if (!FB.IsLoggedIn)
        {
            lastResponse = ("Login cancelled by Player");
        }
        else
        {
            MonoBehaviour.print("ME: " + result.RawResult);
            // Each value is turned into a string by concatenation with "", so a null value becomes
            // an empty string.
            UserInfo.name = "" + result.ResultDictionary["first_name"];
            UserInfo.id = "" + result.ResultDictionary["id"];
            mUsername.text = UserInfo.name;


            string id_local = UserInfo.getIDUser();

            // A Facebook id that differs from the stored one, compared after trimming, first runs
            // installUserInfor; both paths then reload with initUserInfo and refresh the gold text
            // in the home scene.
            if (id_local.Trim() != UserInfo.id)
            {
                UserInfo.installUserInfor();
                UserInfo.initUserInfo();
                if (Application.loadedLevelName == "home")
                {
                    // Here the label is found by object name "Coint", while CallbackShare looks it
                    // up by tag.
                    GameObject go_gold = GameObject.Find("Coint");
                    if (go_gold != null)
                    {
                        Text txt_gold = go_gold.GetComponent<Text>();
                        if (txt_gold != null)
                        {
                            // The int cast drops any fraction, so a pGold of 1234.9 would show as
                            // 1234.
                            txt_gold.text = "" + (int)UserInfo.pGold;
                        }
                    }
                }

            }
            else
            {
                UserInfo.initUserInfo();
                if (Application.loadedLevelName == "home")
                {
                    GameObject go_gold = GameObject.Find("Coint");
                    if (go_gold != null)
                    {
                        Text txt_gold = go_gold.GetComponent<Text>();
                        if (txt_gold != null)
                        {
                            txt_gold.text = "" + (int)UserInfo.pGold;
                        }
                    }
                }
            }
        }
        MonoBehaviour.print("" + lastResponse);
    }

    /// <summary>
    /// Any non-empty raw result without an error or a cancel counts as a share and adds 500 coins to
    /// the stored gold, then updates every label tagged "Coint".
    /// </summary>
    protected void CallbackShare(IResult result)
    {
        string log = "";
        // Checked in this order: error, then cancel, then a non-empty raw result; only the third
        // path rewards gold, and an empty result is only logged.
        if (!String.IsNullOrEmpty(result.Error))
        {
            log = "Error Response:\n" + result.Error;
        }
        else if (result.Cancelled)
        {
            log = "Cancelled Response:\n" + result.RawResult;
        }
        else if (!String.IsNullOrEmpty(result.RawResult))
        {
            log = "Success Response:\n" + result.RawResult;

            UserInfo.SaveGold(UserInfo.pGold + 500);

            GameObject[] list_gold = GameObject.FindGameObjectsWithTag("Coint");
            if (list_gold != null)
            {
                for (int i=0; i<list_gold.Length;i++)
                {
                    if (list_gold[i] != null)
                    {
                        Text txt_gold = list_gold[i].GetComponent<Text>();
                        if (txt_gold != null)
                        {
                            txt_gold.text = "" + (int)UserInfo.pGold;
                        }
                    }
                }
            }

            GameObject obj_GA = GameObject.FindGameObjectWithTag("GA_V3");
            if (obj_GA != null)
            {
                GoogleAnalyticsV3 GA = obj_GA.GetComponent<GoogleAnalyticsV3>();
                if (GA != null)
                {
                    // A successful share also logs a Google Analytics event in category FACEBOOK
                    // with value 100, when an object tagged "GA_V3" carries the component.
                    GA.LogEvent(new EventHitBuilder()
                        .SetEventCategory("FACEBOOK")
                        .SetEventAction("SHARE")
                        .SetEventLabel("Succfull")
                        .SetEventValue(100));
                }
            }
            else
            {
                Debug.Log("GA: NULL");
            }
        }
        else
        {
            log = "Empty Response\n";
        }

        MonoBehaviour.print("" + log);
    }

    /// <summary>
    /// Each friend in "data" produces one list item under _listFriend; a failed request adds none.
    /// </summary>
    void FriendCallback(IGraphResult result)
    {
        var dict = result.ResultDictionary;
        if (dict == null || !dict.ContainsKey("data"))
        {
            return;
        }
        // retrieve the friends data
        var friendsList = (List<object>)dict["data"];

        // iterate through the friends data
        foreach (var entry in friendsList)
        {
            var friend = (Dictionary<string, object>)entry;
            GameObject obj = Instantiate(_prefrabItem);
            if (obj != null)
            {
                ItemFriend itemFriend = obj.GetComponent<ItemFriend>();
                itemFriend.AddUser(friend["id"].ToString(), friend["name"].ToString());
                obj.transform.SetParent(_listFriend.transform);
            }

        }
    }

}
