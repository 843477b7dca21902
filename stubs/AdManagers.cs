// Stand-ins for the two ad managers (AdMob and AdColony): ad services that are not rebuilt. They
// print which ad would show, and last from the home scene on, as FaceManager does.
using UnityEngine;

public class AdmodManager : MonoBehaviour
{
    private static AdmodManager instance;

    public static AdmodManager getInstance() { return instance; }

    void Awake()
    {
        if (instance != null && instance != this) { Destroy(gameObject); return; }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void showInterstitial(bool isVideo)
    {
        Debug.Log(isVideo ? "AdMob: video interstitial" : "AdMob: interstitial");
    }
}

public class ADCAdManager : MonoBehaviour
{
    public static ADCAdManager Instance;

    void Awake()
    {
        if (Instance != null && Instance != this) { Destroy(gameObject); return; }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public static void ShowVideoAdcolony() { Debug.Log("AdColony: video ad"); }
}
