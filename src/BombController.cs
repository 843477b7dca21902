/*
 * Runs a player bomb: a timer of NameSave.TimeToExplosion seconds, or a touch from a
 * "bomb_collider" trigger, sets off Explosion. That places a pooled "BombCollider" blast on the
 * bomb, drops the matching entry from PlayerController.LstBombPlayer and returns this object to
 * ObjectPool.
 */
using UnityEngine;

public class BombController : MonoBehaviour
{

    public int IndexAdd;

    public BombController()
    {

    }

    // Use this for initialization
    void Start()
    {
        Invoke("Explosion", NameSave.TimeToExplosion);
    }

    public void Explosion()
    {
        if (this.gameObject.activeInHierarchy)
        {
            GameObject go = ObjectPool.Instance.GetObjectForType("BombCollider", true);
            go.transform.position = this.transform.position;
            RealeaseBomber();
        }
    }

    private void RealeaseBomber()
    {
        // FindObject searches the player list by IndexAdd, so it can return this same object; with
        // no match the bomb is still pooled.
        GameObject findBomb = FindObject();
        if (findBomb != null)
        {
            // Matches on IndexAdd among the player's bombs, then removes that match from the list.
            PlayerController.LstBombPlayer.Remove(findBomb);
            IndexAdd = 0;
        }
        ObjectPool.Instance.PoolObject(this.gameObject);
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        // Only a "bomb_collider" sets this bomb off early, which lets one blast set off the next
        // bomb; the player touching it has no effect here.
        if (c.gameObject.tag == "bomb_collider")
        {
            Explosion();
        }
    }
    void OnTriggerExit2D(Collider2D c)
    {
        if (c.gameObject.tag == "Player")
        {
            this.gameObject.GetComponent<CircleCollider2D>().isTrigger = false;
        }
    }

    /// <summary>
    /// Returns the first active player bomb whose IndexAdd equals this one, or null.
    /// </summary>
    private GameObject FindObject()
    {
        if (PlayerController.LstBombPlayer.Count > 0)
        {
            for (int i = 0; i < PlayerController.LstBombPlayer.Count; i++)
            {
                if (PlayerController.LstBombPlayer[i] != null && PlayerController.LstBombPlayer[i].activeInHierarchy)
                {
                    BombController ctrl = PlayerController.LstBombPlayer[i].GetComponent<BombController>();
                    if (ctrl != null && ctrl.IndexAdd == this.IndexAdd)
                    {
                        return PlayerController.LstBombPlayer[i];
                    }
                }
            }
        }
        return null;
    }
}
