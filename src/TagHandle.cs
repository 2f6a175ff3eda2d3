using UnityEngine;

/// <summary>
/// Reads the tags: tanks ("Player" is P; the enemy tags, which are also the level-data keys, are
/// E), shots and explosions ("ShotP", "ShotE", "ExplosiveP", "ExplosiveE": the last letter is the
/// side) and items ("Item").
/// </summary>
public class TagHandle : MonoBehaviour
{
    public static TagHandle Instance;

    static readonly string[] EnemyTags = { "Normal", "Hunter", "Tanker", "Turret", "BossNormal", "BossHunter", "BossTanker", "Boss" };

    void Awake()
    {
        Instance = this;
    }

    public TAGTYPE GetGameObjectType(string tag)
    {
        if (tag.Equals("Item")) return TAGTYPE.ITEM;
        if (IsShot(tag)) return TAGTYPE.SHOT;
        if (GetTankType(tag) != TAGTYPE.NONE) return TAGTYPE.TANK;
        return TAGTYPE.NONE;
    }

    public TAGTYPE GetShotType(string tag)
    {
        if (!IsShot(tag)) return TAGTYPE.NONE;
        return tag.EndsWith("P") ? TAGTYPE.P : TAGTYPE.E;
    }

    public TAGTYPE GetTankType(string tag)
    {
        if (tag.Equals("Player")) return TAGTYPE.P;
        return System.Array.IndexOf(EnemyTags, tag) >= 0 ? TAGTYPE.E : TAGTYPE.NONE;
    }

    static bool IsShot(string tag)
    {
        return tag.StartsWith("Shot") || tag.StartsWith("Explosive");
    }
}
