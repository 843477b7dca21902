/*
 * A Unity popup that works in one of two modes. With isDialog true it shows and hides by
 * activating its own GameObject. With isDialog false it opens and closes through the Animator
 * integer "status", set to 0 on enable and 1 on close. When isSetting is true, enabling the popup
 * syncs three setting objects to the login, sound and music state. Its button handlers close it
 * and set GameManager._type back to PLAYING, advance the game, share, or show a video ad.
 */
using UnityEngine;
using UnityEngine.UI;
public class myDialog : MonoBehaviour {
    public Text _messenger;
    public int id;
    public bool isSetting = false;
    public GameObject[] _Setting;
    private Animator _Animator;
    public bool isDialog=true;
    // Use this for initialization
    void Start () {
        // OnEnable runs before Start and already fetches the Animator, so this repeats that
        // lookup.
        if (!isDialog) _Animator = GetComponent<Animator>();
    }

    void OnEnable()
    {
        if (!isDialog)
        {
            _Animator = GetComponent<Animator>();
            _Animator.SetInteger("status", 0);
        }
        if (isSetting)
        {
            if (UserInfo.isLogin)
            {
                // _Setting[2] is shown only when the user is not logged in, so the array needs at
                // least three entries.
                _Setting[2].SetActive(false);
            }
            else
            {
                _Setting[2].SetActive(true);
            }
            if (SoundManager.getInstance() != null)
            {
                if (SoundManager.getInstance().isSound() == 0)
                {
                    _Setting[1].SetActive(false);
                }
                else
                {
                    _Setting[1].SetActive(true);
                }
            }
            if (MusicManager.Instance != null)
            {
                // Unlike the sound check, a value of 1 here hides _Setting[0], and any other value
                // shows it.
                if (MusicManager.Instance.isMusic() == 1)
                {
                    _Setting[0].SetActive(false);
                }
                else
                {
                    _Setting[0].SetActive(true);
                }
            }
        }
    }

    public void Yes(int id)
    {
        // Id 0 hides the popup, id 1 calls Next(1), and any other id does nothing; the parameter
        // hides the id field.
        if (id == 0)
        {
            this.gameObject.SetActive(false);
        }
        else if (id == 1)
        {
            if (GameManager.getInstance() != null)
            { 
                GameManager.getInstance().Next(1);
            }
        }
    }

    public void Close(int id)
    {
        if (!isDialog)
        {
            // In animated mode the object stays active, and status 1 only starts the close
            // animation.
            _Animator.SetInteger("status", 1);
            // Id 1 sets PLAYING from any state; otherwise only SHOP is turned back into PLAYING.
            if(id==1){
                     GameManager._type = GameManager.TYPE_GAME.PLAYING;
            }
            if (GameManager._type == GameManager.TYPE_GAME.SHOP) 
            {
                GameManager._type = GameManager.TYPE_GAME.PLAYING;
            }
        }
        else
        {
            this.gameObject.SetActive(false);
            if (GameManager._type == GameManager.TYPE_GAME.SHOP)
            {
                GameManager._type = GameManager.TYPE_GAME.PLAYING;
            }
            if(id==1){
                     GameManager._type = GameManager.TYPE_GAME.PLAYING;
            }
        }
    }

    public void showFacebook()
    {
        if (FaceManager.getInstance() != null)
        {
            FaceManager.getInstance().Share();
        }
    }
    public void showAdsVideo()
    {
        if (ADCAdManager.Instance != null)
        {
            ADCAdManager.ShowVideoAdcolony();
        }
    }
    public void closeEndAnimation()
    {
        this.gameObject.SetActive(false);
    }
}
