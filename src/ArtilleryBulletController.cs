/*
 * Artillery shell that, on hitting something it does not ignore, spawns a pooled blast that
 * carries the damage, then returns itself to the pool. Collision and trigger contacts both use
 * TagHandle tag checks to skip same-side shots and tanks. They may also destroy an opposing P-type
 * shot before exploding. Explosive is the one exit path: it copies this shell's Bullet and side
 * onto the blast, parents it under Clone and calls its Reset.
 */
using UnityEngine;
using System.Collections;

public class ArtilleryBulletController : BulletController
{

    /// <summary>
    /// Blast prefab spawned from the pool; it must carry an ExplosiveController, which Explosive
    /// fetches and uses directly.
    /// </summary>
    public GameObject Explosives;
    public Transform Clone;
    [HideInInspector]
    public GameObject explosive;

    void Awake()
    {

    }

    public override void SoundFire()
    {
        SoundController.Instance.LoadSoundEffect(SFX_TYPE.EXPLODE, transform.localPosition);
    }


    public void OnCollisionEnter(Collision other)

    {
        // A P-side shell passes through shots and P tanks. Any other shell passes through E shots
        // and E tanks, and destroys a P shot it meets. Everything not skipped makes the shell
        // explode at once.
        if (TagHandle.Instance.GetShotType(gameObject.tag) == TAGTYPE.P)
        {
            //minh tank
            if (TagHandle.Instance.GetGameObjectType(other.gameObject.tag) == TAGTYPE.SHOT)
            {
                return;
            }
            if (TagHandle.Instance.GetTankType(other.gameObject.tag) == TAGTYPE.P)
            {
                return;
            }
        }
        else
        {
            //nguoi choi
            if (TagHandle.Instance.GetShotType(other.gameObject.tag) == TAGTYPE.E)
            {
                return;
            }
            if (TagHandle.Instance.GetTankType(other.gameObject.tag) == TAGTYPE.E)
            {
                return;

            }
            if (TagHandle.Instance.GetShotType(other.gameObject.tag) == TAGTYPE.P)
            {
                other.gameObject.GetComponent<BulletController>().DestroyBullet();
            }
        }


        StartCoroutine(Explosive(0));
    }

    public void OnTriggerEnter(Collider other)

    {
        if (TagHandle.Instance.GetGameObjectType(other.gameObject.tag) == TAGTYPE.ITEM)
        {
            return;
        }
        if (TagHandle.Instance.GetShotType(gameObject.tag) == TAGTYPE.P)
        {
            //minh tank
            if (TagHandle.Instance.GetGameObjectType(other.gameObject.tag) == TAGTYPE.SHOT)
            {
                return;
            }
            if (TagHandle.Instance.GetTankType(other.gameObject.tag) == TAGTYPE.P)
            {
                return;
            }
        }
        else
        {
            //nguoi choi
            if (TagHandle.Instance.GetShotType(other.gameObject.tag) == TAGTYPE.E)
            {
                return;
            }
            if (TagHandle.Instance.GetTankType(other.gameObject.tag) == TAGTYPE.E)
            {
                return;

            }
            // tank minh nem bom singh bien the thì ko thể tự giết chính
            // minh đucợc, nên sẽ không phát nổ:)
        
            if (other.gameObject.tag.Equals("ExplosiveP"))
            {
                return;
            }
            if (TagHandle.Instance.GetTankType(other.gameObject.tag) == TAGTYPE.E)
            {
                return;
            }
            if (TagHandle.Instance.GetShotType(other.gameObject.tag) == TAGTYPE.P)
            {
                other.gameObject.GetComponent<BulletController>().DestroyBullet();
            }
        }

        StartCoroutine(Explosive(0));
    }

    public override IEnumerator Explosive(float time)
    {
        yield return new WaitForSeconds(time);
        if (explosive == null)
        {
            ParticleHandler.Instance.InitEffect(ParticleHandler.EFFECT.BULLET_ARTILLERY, gameObject.transform);
            explosive = SimplePool.Spawn(Explosives, transform.position, Quaternion.identity);
            explosive.name = gameObject.name;
            explosive.GetComponent<ExplosiveController>().bullet = bullet;
            // The blast tag is 'Explosive' plus the last character of this shell's tag, so a tag
            // ending in 'E' gives 'ExplosiveE'. ExplosiveController reads its side from this tag.
            explosive.tag = "Explosive"+gameObject.tag[gameObject.tag.Length-1];
            explosive.transform.parent = Clone;
            explosive.GetComponent<ExplosiveController>().Reset();
            SoundController.Instance.LoadSoundEffect(SFX_TYPE.EXPLODE, transform.localPosition);
        }

        // O day: SimplePool.Despawn cua minh, con neu dung Destroy cua boss thi tiet kiem 1 dong lenh nay
        SimplePool.Despawn(gameObject);
    }
}
