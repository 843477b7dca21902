/*
 * Runs a boss bomb that explodes after NameSave.TimeToExplosion seconds, or sooner when a
 * "bomb_collider" or "Player" trigger touches it. Explosion places a pooled "BombBossCollider"
 * blast on the bomb, removes the entry with the same IndexAdd from PlayerController.LsBombEnemy,
 * and returns this object to ObjectPool.
 */
using UnityEngine;

public class BombBossController : MonoBehaviour
{
    public int IndexAdd;

    public BombBossController()
    {

    }

    // Use this for initialization
    void Start()
    {
        Invoke("Explosion", NameSave.TimeToExplosion);
    }

    public void Explosion()
    {
        // Both the timer and the trigger handler call this, and this check makes any call on an
        // object that is no longer active in the hierarchy do nothing.
        if (this.gameObject.activeInHierarchy)
        {
            GameObject go = ObjectPool.Instance.GetObjectForType("BombBossCollider", true);
            go.transform.position = this.transform.position;
            RealeaseBomber();
        }
    }

    private void RealeaseBomber()
    {
        GameObject findBomb = FindObject();
        if (findBomb != null)
        {
            PlayerController.LsBombEnemy.Remove(findBomb);
            IndexAdd = 0;
        }
        ObjectPool.Instance.PoolObject(this.gameObject);
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.tag == "bomb_collider" || c.tag == "Player")
        {
            Explosion();
        }
    }

    void OnTriggerExit2D(Collider2D c)
    {
        if (c.gameObject.tag == "Player")
        {
            // After the player leaves the bomb, its collider stops being a trigger and becomes
            // solid.
            this.gameObject.GetComponent<CircleCollider2D>().isTrigger = false;
        }
    }

    private GameObject FindObject()
    {
        if (PlayerController.LsBombEnemy.Count > 0)
        {
            for (int i = 0; i < PlayerController.LsBombEnemy.Count; i++)
            {
                // Null and inactive entries are skipped, and the first entry whose
                // BombEnemyController has the same IndexAdd wins.
                if (PlayerController.LsBombEnemy[i] != null && PlayerController.LsBombEnemy[i].activeInHierarchy)
                {
                    BombEnemyController ctrl = PlayerController.LsBombEnemy[i].GetComponent<BombEnemyController>();
                    if (ctrl != null && ctrl.IndexAdd == this.IndexAdd)
                    {
                        return PlayerController.LsBombEnemy[i];
                    }
                }
            }
        }
        return null;
    }
}
