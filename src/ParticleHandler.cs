using UnityEngine;

/// <summary>
/// Spawns the effect prefabs (each removes itself, e.g. WFX_AutoDestructShuriken).
/// </summary>
public class ParticleHandler : MonoBehaviour
{
    public static ParticleHandler Instance;

    public enum EFFECT { BULLET_ONE, BULLET_ARTILLERY, TANK_DEATH }

    public GameObject PbfBulletOne, PbfBulletArtillery, PbfTankDeath;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Spawns the effect's prefab at the transform; an effect with no prefab shows nothing.
    /// </summary>
    public void InitEffect(EFFECT effect, Transform at)
    {
        GameObject prefab = effect == EFFECT.BULLET_ONE ? PbfBulletOne : effect == EFFECT.BULLET_ARTILLERY ? PbfBulletArtillery : PbfTankDeath;
        if (prefab != null) Instantiate(prefab, at.position, at.rotation);
    }
}
