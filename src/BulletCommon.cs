/// <summary>
/// Declares the game's shared enums, two data structs and a static class of string constants, all
/// at global namespace so any script can use them unqualified. Most enums leave values implicit, so
/// members count up from 0 in declaration order, and the ones with explicit numbers keep those
/// numbers even if members are reordered. Any code that stores or casts these as ints depends on
/// that numbering.
/// </summary>
public enum API_NAME
{
    /// <summary>
    /// put_log is 0, so GET_RESOURCE becomes 1 and QUANGCAOCHEO becomes 2 by implicit increment.
    /// </summary>
    put_log = 0,
    GET_RESOURCE,
    QUANGCAOCHEO
}

public enum BOSS_STATUS
{
    FUNY = 0,
    NORMAL,
    ANGRY,
    BERSERK,
}

/// <summary>
/// BULLETTYPE and ITEMTYPE share member names but not values: BULLETTYPE.REBOUND is 1 while
/// ITEMTYPE.REBOUND is 8, so converting between them through an int does not keep the name.
/// </summary>
public enum BULLETTYPE
{
    NORMAL = 0,
    REBOUND,
    RAY3,
    ARTILLERY,
    ROCKET,
    EXPLOSIVE,
    HUNTER,
    BOMB
}
public enum DOOR_TYPE
{
    ONE = 0,
    MORE
}
/// <summary>
/// The three lists are separate references, and nothing here keeps their lengths equal; copying
/// this struct copies the references, so both copies edit the same lists.
/// </summary>
public struct DATAEXPORT
{
    public System.Collections.Generic.List<int> MaxByte;
    public System.Collections.Generic.List<string> ListFileName;
    public System.Collections.Generic.List<int> order;
}

/// <summary>
/// None is 0, so an unset EVENT_ID field defaults to None.
/// </summary>
public enum EVENT_ID
{
    None = 0,
    ON_CHANGE_LANGUAGE = 1,
    ON_UPDATE_LANGUAGE = 2,
}

/// <summary>
/// Being const, each string is compiled into every caller, so changing one needs the callers
/// rebuilt.
/// </summary>
public static class GPGSIds
{
    public const string achievement_get_1000_kills = "YOUR_ACHIEVEMENT_ID_GET_1000_KILLS";
    public const string leaderboard_total_star = "YOUR_LEADERBOARD_ID_TOTAL_STAR";
    public const string leaderboard_total_kill = "YOUR_LEADERBOARD_ID_TOTAL_KILL";
    public const string achievement_get_54_stars = "YOUR_ACHIEVEMENT_ID_GET_54_STARS";
    public const string achievement_get_27_stars = "YOUR_ACHIEVEMENT_ID_GET_27_STARS";
    public const string achievement_clear_area_1 = "YOUR_ACHIEVEMENT_ID_CLEAR_AREA_1";
    public const string achievement_clear_area_2 = "YOUR_ACHIEVEMENT_ID_CLEAR_AREA_2";
    public const string achievement_clear_area_3 = "YOUR_ACHIEVEMENT_ID_CLEAR_AREA_3";
    public const string achievement_clear_area_4 = "YOUR_ACHIEVEMENT_ID_CLEAR_AREA_4";
    public const string achievement_get_108_stars = "YOUR_ACHIEVEMENT_ID_GET_108_STARS";
    public const string achievement_get_1000_coins = "YOUR_ACHIEVEMENT_ID_GET_1000_COINS";
    public const string achievement_get_81_stars = "YOUR_ACHIEVEMENT_ID_GET_81_STARS";
    public const string leaderboard_total_coin = "YOUR_LEADERBOARD_ID_TOTAL_COIN";
}

public enum HOME_WINDOW
{
    HOME = 0,
    STORE
}

public enum ITEMTYPE
{
    NITRO = 0,
    GOLD,
    SHIELD,
    HEALTH,
    TRAP1,
    TRAP2,
    TRAP3,
    FIRE,
    REBOUND,
    RAY3,
    ARTILLERY,
    ROCKET,
    TRAP_KEY,
    KEY_WIN,
    KEY_COUNT_WIN,
    WATERBOTTLE
}
/// <summary>
/// Values run 0 to 5, one per translated text field in ListText, in the same order from txtEng to
/// txtBra.
/// </summary>
public enum LANGUAGE
{
    ENGLISH = 0,
    CHINES = 1,
    JAPANESE = 2,
    KOREA = 3,
    VIETNAMESE = 4,
    BRAZIL = 5
}
public enum LOG_TYPE
{
    TRACKING = 0,
    ERROR,
    OTHER
}

/// <summary>
/// Serializable lets Unity save and edit ListText entries in the inspector and in assets.
/// </summary>
[System.Serializable]
public struct ListText
{
    public string name;

    public string txtEng;

    public string txtChi;

    public string txtJpn;

    public string txtKor;

    public string txtVie;

    public string txtBra;
}

public enum OBJECT_TYPE
{
    TANK_PLAYER = 0,
    TANK_ENEMY_NOMAL = 1,
    TANK_ENEMY_HUNTER = 2,
    TANK_ENEMY_TANKER =3,
    TANK_ENEMY_TURRET =4,
    TREE =5,
    ROCK =6,
    BOX =7,
    WALL =8,
    ITEM =9
}

/// <summary>
/// No explicit values, so KILL is 0 and NONE is 7; a default QUEST is KILL, not NONE.
/// </summary>
public enum QUEST
{
    KILL,
    COLLECT,
    COLLECT_KEYS,
    TIME,
    DEFEND,
    PROTECT,
    BOSS,
    NONE
}

public enum SFX_TYPE
{
    BULLET_LAUCH = 0,
    EXPLODE,
    EXPLODE_2,
    FLAK,
    SFX_SHOT
}
/// <summary>
/// Values fall in blocks of four: tanks 0–3, packs 4–7, items 8–11, so PACK_2 is 4 + 1 = 5.
/// </summary>
public enum SHOP_ITEM
{
    TANK_1 = 0,
    TANK_2 = 1,
    TANK_3 = 2,
    TANK_4 = 3,
    PACK_1 = 4,
    PACK_2 = 5,
    PACK_3 = 6,
    PACK_4 = 7,
    ITEM_1 = 8,
    ITEM_2 = 9,
    ITEM_3 = 10,
    ITEM_4 = 11

}

/// <summary>
/// NONE is 6 by implicit increment; the trailing comma after BOX adds no member.
/// </summary>
public enum TAGTYPE
{
    MAP = 0,
    ITEM,
    TANK,
    E,
    P,
    TRAP,
    NONE,
    SHOT,
    BOX,
}

public enum TANK_TYPE
{
    NORMAL = 0,
    TOWER,
    SPAWN
}
public enum TURRET_RANGER
{
    BLOCK_1 = 0,
    BLOCK_2,
    BLOCK_3,
    BLOCK_4
}
public enum TURRET_TYPE
{
    TYPE1 = 0,
    TYPE2
}
public enum TrapType
{
    FIRE = 0,
	STATIC,
	AUTO,
	ACTIVE,
}

public enum FileUpdateType
{
    FILE = 0,
    DIRECTORY

}

public enum WallType
{
    ONE_HIT,
	TWO_HIT
}
