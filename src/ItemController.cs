/*
 * Touching the player sends this item's effect to the PlayerController, GamePlay.Instance or the
 * saved game-center totals according to its type. The AddShots and ShowOnce helpers share that
 * work, and the object is destroyed after the switch. Tutorial flags are kept both in
 * GameState.DataTutorial and in PlayerPrefs.
 */
using UnityEngine;

/// <summary>
/// A pick-up: when the player touches it, the Item on this object applies its effect by type, the
/// item's tutorial shows the first time, and the item goes.
/// </summary>
public class ItemController : MonoBehaviour
{
    /// <summary>
    /// Other colliders are ignored. Ammo fills up to the player's imaxBullet (more held stays); a
    /// rebound item turns the normal gun to rebound shots.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        PlayerController player = other.GetComponent<PlayerController>();
        // A non-player collider returns before the Item is read, so the pick-up stays in the
        // scene.
        if (player == null) return;
        Item item = GetComponent<Item>();
        Tutorial tut = GameState.DataTutorial;
        switch (item.type)
        {
            case ITEMTYPE.HEALTH:
                player.ChangeHP(item.health);
                ShowOnce(ref tut.is_Tut_ItemHeart, "is_Tut_ItemHeart", TutorialHandle.TUTORIAL.ITEM_HEART);
                break;
            case ITEMTYPE.SHIELD:
                player.blockDameShield += item.shield;
                ShowOnce(ref tut.is_Tut_ItemShield, "is_Tut_ItemShield", TutorialHandle.TUTORIAL.ITEM_SHIELD);
                break;
            case ITEMTYPE.NITRO:
                player.StartCoroutine(player.ChangeSpeedFor(item.speed, item.time2End));
                ShowOnce(ref tut.is_Tut_ItemNitrol, "is_Tut_ItemNitrol", TutorialHandle.TUTORIAL.ITEM_NITROL);
                break;
            case ITEMTYPE.GOLD:
                GamePlay.Instance.currCoin += item.gold;
                // Gold counts toward this level's coins and toward the saved total, which is then
                // stored.
                GameState.DataGameCenter.totalCoin += item.gold;
                GameState.DataGameCenter.UpdateDataGameCenter();
                break;
            case ITEMTYPE.RAY3:
                AddShots(player, player.ray3Bullet, item.ray3);
                ShowOnce(ref tut.is_Tut_BulletThree, "is_Tut_BulletThree", TutorialHandle.TUTORIAL.BULLET_RAY3);
                break;
            case ITEMTYPE.ARTILLERY:
                AddShots(player, player.artilleryBullet, item.artillery);
                ShowOnce(ref tut.is_Tut_BulletArtillery, "is_Tut_BulletArtillery", TutorialHandle.TUTORIAL.BULLET_ARTILLERY);
                break;
            case ITEMTYPE.ROCKET:
                AddShots(player, player.rocketBullet, item.rocket);
                ShowOnce(ref tut.is_Tut_BulletRocket, "is_Tut_BulletRocket", TutorialHandle.TUTORIAL.BULLET_ROCKET);
                break;
            case ITEMTYPE.REBOUND:
                // This only replaces the normal bullet, so a held special bullet stays current,
                // but currBulletType becomes REBOUND in every case.
                if (player.currBullet == player.normalBullet) player.currBullet = player.reboundBullet;
                player.currBulletType = BULLETTYPE.REBOUND;
                AddShots(player, player.reboundBullet, item.rebound);
                break;
            case ITEMTYPE.TRAP_KEY:
            case ITEMTYPE.KEY_WIN:
            case ITEMTYPE.KEY_COUNT_WIN:
                // All three key types add one to the collect-keys quest.
                GamePlay.Instance.ChangeQuest(1, QUEST.COLLECT_KEYS);
                break;
            case ITEMTYPE.WATERBOTTLE:
                player.ChangeTemp(item.temp);
                GamePlay.Instance.ChangeQuest(1, QUEST.COLLECT);
                break;
        }
        // This runs for every type, including types with no case.
        Destroy(gameObject);
    }

    static void AddShots(PlayerController player, Bullet bullet, int shots)
    {
        // Example: maxShoot 3 with 4 shots and imaxBullet 5 gives min(7,5) = 5. With maxShoot 7,
        // min(11,5) = 5, so the outer Max keeps 7.
        bullet.maxShoot = Mathf.Max(bullet.maxShoot, Mathf.Min(bullet.maxShoot + shots, player.imaxBullet));
        GamePlay.Instance.lbl_BulletUpdate();
    }

    static void ShowOnce(ref int flag, string key, TutorialHandle.TUTORIAL tutorial)
    {
        // A non-zero flag means the tutorial has already been shown. The flag is saved at once so
        // it persists across runs.
        if (flag != 0) return;
        flag = 1;
        PlayerPrefs.SetInt(key, 1);
        PlayerPrefs.Save();
        TutorialHandle.Instance.ShowTutorial(tutorial);
    }
}
