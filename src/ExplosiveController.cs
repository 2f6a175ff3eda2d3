/*
 * Area blast that damages each opposing tank inside its trigger at most once, then returns to the
 * pool after timeLife seconds. Reset must be called on every spawn, since it empties the hit list
 * and starts the despawn timer. The side comes from the blast's own tag, the damage from the
 * assigned Bullet, and the temperature from this component's temp field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExplosiveController : MonoBehaviour
{
    [HideInInspector]
    public Bullet bullet;
    public int temp;
    public float timeLife;

    bool _inProcess = false;

    /// <summary>
    /// GameObjects already handled by this blast. OnTriggerStay fires on every physics step, so
    /// this list keeps a tank from being damaged repeatedly.
    /// </summary>
    ArrayList _CollisionList = new ArrayList();

    // Use this for initialization
    public void Start()
    {
    }

    IEnumerator DespawnAfterSec(float time)
    {
        yield return new WaitForSeconds(time);
        SimplePool.Despawn(gameObject);
    }

    public void Reset()
    {
        _CollisionList = new ArrayList();
        StartCoroutine(DespawnAfterSec(timeLife));
    }

    public void OnTriggerStay(Collider other)
    {


        if (other.gameObject.tag.Equals("Port1") ||
            other.gameObject.tag.Equals("Port2"))
        {
            return;
        }

        // While a check is marked in progress, the contact is retried after one frame's deltaTime
        // instead of being handled now.
        if (_inProcess)
        { // keep checking if in process
            StartCoroutine(Waitting4Process(other));
            return;
        }

        _inProcess = true;

        // A GameObject already in the list ends the check with no damage.
        foreach (GameObject item in _CollisionList)
        {
            if (item.Equals(other.gameObject))
            {
                _inProcess = false;
                return;
            }
        }
        _CollisionList.Add(other.gameObject);

        // An E-side blast damages only P tanks, and any other blast damages only E tanks. Other
        // objects are still listed, so they are ignored from then on.
        if (TagHandle.Instance.GetShotType(gameObject.tag) == TAGTYPE.E)
        {

            if (TagHandle.Instance.GetTankType(other.gameObject.tag) == TAGTYPE.P)
            {
                TankHit(other.gameObject);
            }
        }
        else if (TagHandle.Instance.GetTankType(other.gameObject.tag) == TAGTYPE.E)
        {
            TankHit(other.gameObject);
        }

        _inProcess = false;
    }

    void TankHit(GameObject tankObject)
    {
        TankController tankController = tankObject.GetComponent<TankController>();
        tankController.ChangeHP(-bullet.GetDMG());
        tankController.ChangeTemp(temp);
    }

    IEnumerator Waitting4Process(Collider other)
    {
        yield return new WaitForSeconds(Time.deltaTime);
        OnTriggerStay(other);
    }
}
