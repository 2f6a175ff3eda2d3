/*
 * Turns particle hits on 'ParticleCollision'-tagged objects into damage and temperature for the
 * PlayerController on that object's parent.
 */
using UnityEngine;

public class FireController : MonoBehaviour
{
    [HideInInspector]
    public ParticleSystem part;
    public ParticleCollisionEvent[] collisionEvents;
    public int itemp = 1;
    private PlayerController player;

    // Use this for initialization
    void Start()
    {
        part = GetComponent<ParticleSystem>();
        collisionEvents = new ParticleCollisionEvent[16];
    }

    void OnParticleCollision(GameObject other)
    {
        if (other.tag.Equals("ParticleCollision"))
        {
            int safeLength = part.GetSafeCollisionEventSize();
            // The buffer only grows, to the size the particle system reports as safe, so
            // GetCollisionEvents can write every event.
            if (collisionEvents.Length < safeLength)
                collisionEvents = new ParticleCollisionEvent[safeLength];

            //OnParticleCollision instance is the particle system that is among the 'other'.
            int numCollisionEvents = part.GetCollisionEvents(other, collisionEvents);

            // The player is looked up on the first hit and kept, so later hits apply to that same
            // player.
            if (player == null)
            {
                player = other.transform.parent.GetComponent<PlayerController>();
            }

            // Each event costs 3 HP and adds itemp temperature; 4 events with itemp 1 give -12 HP
            // and +4.
            player.ChangeHP(-numCollisionEvents * 3);
            player.ChangeTemp(numCollisionEvents * itemp);
        }
    }
}
