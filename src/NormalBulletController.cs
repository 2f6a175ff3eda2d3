/*
 * Plain shot that, when Explosive runs, plays an impact effect and sound and returns to the pool.
 */
using UnityEngine;
using System.Collections;

public class NormalBulletController : BulletController
{
    void Awake()
    {
    }

    public override void SoundFire()
    {
        base.SoundFire();
    }

    public override IEnumerator Explosive(float time)
    {
        // The wait is bullet.lifeTime when scheduled from Start, or zero on a hit.
        yield return new WaitForSeconds(time);
        ParticleHandler.Instance.InitEffect(ParticleHandler.EFFECT.BULLET_ONE, gameObject.transform);
        SoundController.Instance.LoadSoundEffect(SFX_TYPE.SFX_SHOT, transform.localPosition);
        SimplePool.Despawn(gameObject);
    }
}
