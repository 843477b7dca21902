/*
 * Runs an enemy bomb: after NameSave.TimeToExplosion seconds, or when a "bomb_collider" or
 * "Player" trigger touches it, Explosion takes a pooled "BombEnemyCollider" blast and places it on
 * the bomb. RealeaseBomber then removes the entry with the same IndexAdd from
 * PlayerController.LsBombEnemy and returns the bomb to ObjectPool; FindObject skips null and
 * inactive entries and returns the first match.
 */
using UnityEngine;

public class BombEnemyController : MonoBehaviour
{

    public int IndexAdd;

    public BombEnemyController()
    {

    }

    // Use this for initialization
    void Start()
    {
        Invoke("Explosion", NameSave.TimeToExplosion);
    }

    public void Explosion()
    {
        if (gameObject.activeInHierarchy)
        {
            GameObject go = ObjectPool.Instance.GetObjectForType("BombEnemyCollider", true);
            print("EXP ENEMY : " + go);
            // With no blast object from the pool, nothing is placed and the list entry stays, but
            // the bomb is still returned to the pool.
            if (go != null)
            {
                go.transform.position = this.transform.position;
                RealeaseBomber();
            }
            ObjectPool.Instance.PoolObject(this.gameObject);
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
        // Unlike the player's bomb, contact with the player sets this one off at once.
        if (c.tag == "bomb_collider" || c.tag == "Player")
        {
            Explosion();
        }
    }
    void OnTriggerExit2D(Collider2D c)
    {
        if (c.gameObject.tag == "Player")
        {
            gameObject.GetComponent<CircleCollider2D>().isTrigger = false;
        }
    }

    private GameObject FindObject()
    {
        if (PlayerController.LsBombEnemy.Count > 0)
        {
            for (int i = 0; i < PlayerController.LsBombEnemy.Count; i++)
            {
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
