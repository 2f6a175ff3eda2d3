/*
 * Base for projectiles: on start it pushes the body forward by bullet.force and schedules
 * Explosive after bullet.lifeTime, so a shot that touches nothing still ends. Trigger contacts
 * pass damage and temperature to opposite-side tanks through TankHit and end the shot through the
 * subclass's Explosive.
 */
using UnityEngine;
using System.Collections;

public abstract class BulletController : MonoBehaviour
{

    public Bullet bullet;
    public BULLETTYPE type;
    public bool isPassTele = true;


    public void Start()
    {
        // ForceMode.Acceleration ignores the Rigidbody's mass, so a given force yields the same
        // speed change for any shot.
        gameObject.GetComponent<Rigidbody>().AddForce(transform.forward * bullet.force, ForceMode.Acceleration);

        StartCoroutine(Explosive(bullet.lifeTime));
    }

    /// <summary>
    /// Re-runs Start, re-applying the push and starting another lifetime timer.
    /// </summary>
    public void ResetBullet()
    {
        Start();
    }
    private void Rebound(Collision collision)
    {
        // The first contact normal mirrors the heading: forward (0,0,1) against normal (0,0,-1)
        // becomes velocity (0,0,-4).
        bullet.rebound = false;
        Vector3 speed = Vector3.Reflect(transform.forward, collision.contacts[0].normal);
        GetComponent<Rigidbody>().velocity = speed * 4f;
        transform.forward = GetComponent<Rigidbody>().velocity.normalized ;
    }

    public void OnTriggerEnter(Collider other)
    {
        // va cham voi item
        if (TagHandle.Instance.GetGameObjectType(other.gameObject.tag) == TAGTYPE.ITEM) { return; }
        // Shots of side E ignore E tanks and hit P tanks; other shots do the reverse. Any non-item
        // contact that is not a same-side tank ends the shot.
        if (TagHandle.Instance.GetShotType(gameObject.tag) == TAGTYPE.E)
        {
            if (TagHandle.Instance.GetTankType(other.gameObject.tag) == TAGTYPE.E)
            {
                return;

            }
            else if (TagHandle.Instance.GetTankType(other.gameObject.tag) == TAGTYPE.P)
            {
                TankHit(other.gameObject);
                StartCoroutine(Explosive(0));
                return;
            }
        }
        else
        {
            if (TagHandle.Instance.GetTankType(other.gameObject.tag) == TAGTYPE.P)
            {
                return;

            }
            else if (TagHandle.Instance.GetTankType(other.gameObject.tag) == TAGTYPE.E)
            {
                TankHit(other.gameObject);
                StartCoroutine(Explosive(0));
                return;
            }
        }


        StartCoroutine(Explosive(0));
    }
    public void TankHit(GameObject tankObject)
    {
        TankController tankController = tankObject.GetComponent<TankController>();
        // The damage is negated, so ChangeHP lowers HP by GetDMG().
        tankController.ChangeHP(-bullet.GetDMG());
        tankController.ChangeTemp(bullet.temp);
    }

    public abstract IEnumerator Explosive(float time);

    /// <summary>
    /// Call this function from child bullets if need for destroy the bullets
    /// </summary>
    public void DestroyBullet()
    {
        StartCoroutine(Explosive(0));
    }

    public virtual void SoundFire()
    {
        SoundController.Instance.LoadSoundEffect(SFX_TYPE.BULLET_LAUCH, transform.localPosition);
    }
}
