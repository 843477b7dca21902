/*
 * Sets its AudioSource volume each time it is enabled, 0 when SoundManager's isSound returns 1 and
 * 1 otherwise, then returns itself to ObjectPool after NameSave.EffectTimer seconds.
 */
using UnityEngine;

public class ExplosionBossControl : MonoBehaviour
{
    public ExplosionBossControl()
    {
    }

    void OnEnable()
    {
        AudioSource audioSource = GetComponent<AudioSource>();
        if (audioSource != null && SoundManager.getInstance() != null)
        {
            if (SoundManager.getInstance().isSound() == 1)
            {
                audioSource.volume = 0;
            }
            else
            {
                audioSource.volume = 1;
            }
        }
        // This runs on every enable, so each reuse of a pooled instance schedules its own release.
        Invoke("RealeaseMe", NameSave.EffectTimer);
    }

    void RealeaseMe()
    {
        ObjectPool.Instance.PoolObject(this.gameObject);
    }
}
