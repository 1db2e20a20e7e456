/*
 * Spawns a short-lived barrier that grows, plays a shield sound, fades out and destroys itself.
 * Enemy-tagged colliders that touch it during that window are passed to ActionBarrier, which does
 * nothing here, so subclasses supply the effect. Bosses are affected only when isInfluenceBoss is
 * set.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class BarrierObjBase : MonoBehaviour
{
    protected SpriteRenderer spriteRenderer;
    public bool isInfluenceBoss; // isInfluenceBoss? boss에게도 적용 : boss에게 적용 안 됨

    void Awake()
    {
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
    }

    void OnEnable()
    {
        transform.DOScale(10f, 0.35f);
        AudioManager.Instance.PlaySFX("planetz_use_shield");
        // The fade starts 0.2s in and lasts 0.5s, so the object is destroyed about 0.7s after
        // enabling, which ends its time for collisions.
        spriteRenderer.DOColor(new Color(1, 1, 1, 0), 0.5f).SetDelay(0.2f).OnComplete(
            () =>
            {
                Destroy(this.gameObject);
            }
        );
    }

    IEnumerator OnEnableCoroutine()
    {
        yield return new WaitForSeconds(0.15f);
        spriteRenderer.DOColor(new Color(1, 1, 1, 0), 0.2f).OnComplete(
            () =>
            {
                Destroy(this.gameObject);
            }
        );
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Enemy"))
        {
            // Searched from the collider upward, so colliders on an enemy's child objects still
            // resolve.
            EnemyBase enemy = col.GetComponentInParent<EnemyBase>();
            if (enemy)
            {
                if (!(enemy is EnemyBoss))
                {
                    //if enemy is not a boss, action barrier
                    ActionBarrier(enemy);
                }
                else
                {
                    //if enemy is a boss, action according to the flag(isInfluenceBoss)
                    if (isInfluenceBoss)
                        ActionBarrier(enemy);
                }
            }
        }
    }

    /// <summary>
    /// Overridden per barrier type.
    /// </summary>
    protected virtual void ActionBarrier(EnemyBase enemy) { }
}
