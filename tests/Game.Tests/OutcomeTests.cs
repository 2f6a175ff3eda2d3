/*
 * Plays levels through to their end states: winning and saving the result, unlocking and loading
 * the next level, losing and buying a respawn, defend mode's enemy waves, and which events count
 * toward each quest. Play loads the persistent setup and a level, then waits past the start
 * countdown. PickUp and Win finish quests by sending the player's collider into item triggers.
 * EnemyPrefab and NextScene register the prefabs, maps and scenes the game loads by name. Results
 * are read from PlayerPrefs, window positions, Time.timeScale, GameCenter reports and the
 * interstitial ad count.
 */
using System.Collections.Generic;
using System.Linq;
using Apex.Steering.Props;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Winning and the next level, losing and respawning, defend mode, quests.</summary>
    public class OutcomeTests : GameTest
    {
        static GamePlay Play(int area = 1, int level = 3, QUEST quest = QUEST.COLLECT, int maxQ = 1)
        {
            Scenes.Persistent();
            EngineHost.Step();
            GamePlay play = Scenes.Level(area, level, quest, maxQ);
            // 3.5 s of frames passes the start countdown, so play is running when Play returns.
            Frames(3.5f);
            return play;
        }

        /// <summary>The player drives over an item, as physics would report it.</summary>
        static void PickUp(ITEMTYPE type, int gold = 0)
        {
            GameObject item = Scenes.Go("Item", tag: "Item");
            item.AddComponent<Item>().type = type;
            item.GetComponent<Item>().gold = gold;
            item.AddComponent<ItemController>();
            EngineHost.SendMessage(item, "OnTriggerEnter", GamePlay.Instance.playerController.GetComponent<Collider>());
        }

        /// <summary>Finishes a one-item collect level with the player at the given percent of health.</summary>
        static GamePlay Win(int area, int level, int healthPercent)
        {
            GamePlay play = Play(area, level);
            // With maxHP 100, currHP equals the health percent.
            play.playerController.tank.maxHP = 100;
            play.playerController.tank.currHP = healthPercent;
            // One water bottle completes the one-item collect quest that Play sets up by default.
            PickUp(ITEMTYPE.WATERBOTTLE);
            Frames(1f);
            return play;
        }

        /// <summary>An enemy tank prefab as level scenes and Resources hold them (the tag names its level data).</summary>
        static GameObject EnemyPrefab(string name, bool patrol)
        {
            GameObject enemy = EngineHost.Prefab(name);
            enemy.tag = name;
            var tank = enemy.AddComponent<TankEnemyController>();
            tank.Gun = Scenes.Go("Gun", enemy.transform).transform;
            // The shoot point and the normal point are the same child object under the gun.
            tank.ShootPoint = tank.NormalPoint = Scenes.Go("Point", tank.Gun).transform;
            tank.PbfHealthBar = Scenes.HealthBar();
            tank.PbfNormalBullet = Scenes.Shot<NormalBulletController>("EnemyShot");
            if (patrol) enemy.AddComponent<PatrolController>();
            return enemy;
        }

        /// <summary>A level the game loads after this one: its map, and its scene holding one marker object.</summary>
        static void NextScene(string name)
        {
            // An empty map with no meshes and no tiles.
            AtlasMgr.ListByteDecompress.Add(new DATAIMPORT { path = "Map", filename = name + ".json",
                ListBytes = System.Text.Encoding.UTF8.GetBytes("{\"LoadMesh\":[],\"LoadTileTools\":[]}") });
            EngineHost.AddScene(name, () => Scenes.Go("Loaded " + name));
        }

        [Fact]
        public void FinishingTheQuestWinsSavesTheResultAndNextLoadsTheFollowingLevel()
        {
            // The report list is cleared and the ad count taken as a baseline, so only this win is
            // measured.
            GameCenter.Instance.Reports.Clear();
            int interstitials = AdMobHandler.Instance.interstitial.shownCount;
            GamePlay play = Play();
            GameState.DataPlayer.coin = 100;
            // The win is set up with score 120, health 70 of 100, and 30 gold from the pickup.
            play.AddScore(120);
            play.playerController.tank.maxHP = 100;
            play.playerController.tank.currHP = 70;
            PickUp(ITEMTYPE.GOLD, gold: 30);
            PickUp(ITEMTYPE.WATERBOTTLE);
            Frames(1f);

            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(Vector3.zero, play.WinWindow.transform.position);
            // 100 coins plus the 30 picked up.
            Assert.Equal(130, PlayerPrefs.GetInt("coin"));
            // 70 percent health earns silver, between the 60 and 80 limits used in the medal
            // theory below.
            Assert.Equal("silver", play.WinWindow.transform.Find("1.Title/1.Medal").GetComponent<UITexture>().mainTexture.name);
            UILabel[] info = play.WinInfo.GetComponentsInChildren<UILabel>();
            Assert.Equal(new[] { "30", "120" }, new[] { info[1].text, info[5].text });
            // The second field of the saved result is the time shown in the window, followed by 2
            // stars and score 120.
            Assert.Equal("2," + info[3].text + ",2,120", PlayerPrefs.GetString("1-3"));
            // Winning 1-3 unlocks 1-4.
            Assert.Equal(new[] { 1, 4 }, new[] { PlayerPrefs.GetInt("currPlayerArea"), PlayerPrefs.GetInt("currPlayerLevel") });
            Assert.Contains("score 30 LEADERBOARD_ID_TOTAL_COIN", GameCenter.Instance.Reports);
            Assert.Contains("score 0 LEADERBOARD_ID_TOTAL_KILL", GameCenter.Instance.Reports);
            Assert.Contains(GameCenter.Instance.Reports, r => r.StartsWith("achievement ACHIEVEMENT_AREA_1_ID 44.4"));
            Assert.Equal(interstitials + 1, AdMobHandler.Instance.interstitial.shownCount);

            // Next, tapped twice: one level on, and that level is loaded.
            NextScene("Level_1_4");
            Click(play.btn_NextW);
            Click(play.btn_NextW);
            Frames(1f);
            Assert.Equal((1, 4, "Level_1_4"), (GameState.currArea, GameState.currLevel, GameState.currSceen));
            Assert.NotNull(GameObject.Find("Loaded Level_1_4"));
            // The level's GamePlay object is gone once the next scene has loaded.
            Assert.Null(GameObject.Find("GamePlay"));
            NoErrors();
        }

        [Theory]
        [InlineData(80, "gold", 3)]
        [InlineData(60, "silver", 2)]
        [InlineData(59, "bronze", 1)]
        public void TheMedalFollowsTheHealthLeft(int healthPercent, string medal, int stars)
        {
            // 80 percent gives gold and 3 stars, 60 gives silver and 2, 59 gives bronze and 1. The
            // star count is the third field of the saved result.
            GamePlay play = Win(1, 3, healthPercent);
            Assert.Equal(medal, play.WinWindow.transform.Find("1.Title/1.Medal").GetComponent<UITexture>().mainTexture.name);
            Assert.Equal(stars.ToString(), PlayerPrefs.GetString("1-3").Split(',')[2]);
        }

        [Theory]
        [InlineData("2,01:00,3,0", "2,01:00,3,0")]
        [InlineData("2,01:00,2,200", "2,01:00,2,200")]
        [InlineData("2,01:00,2,120", "2,00:45,2,120")]
        [InlineData("1,01:00,1,900", "1,00:45,2,120")]
        public void OnlyABetterResultReplacesTheSavedOne(string saved, string expected)
        {
            // Stars decide first, then score, then time. 3 saved stars beat 2. Equal stars with a
            // higher saved score of 200 stay. Equal stars and score let the faster 00:45 replace
            // 01:00. 1 saved star is replaced despite its score of 900. The first field keeps its
            // saved value in every row.
            PlayerPrefs.SetString("1-3", saved);
            new DatabaseLevel().SetDataLevel("1-3", "00:45", 2, 120);
            Assert.Equal(expected, PlayerPrefs.GetString("1-3"));
        }

        [Theory]
        [InlineData(2, 1, 0, "2-2", "Level_2_2")]
        [InlineData(1, 8, 1, "2-0", "Level_2_0")]
        [InlineData(3, 8, 1, "0-0", "1.Home")]
        public void WinningUnlocksTheFollowingLevelAndNextGoesThere(int area, int level, int interstitials, string unlocked, string next)
        {
            // From 2-1 the unlock is 2-2. From 1-8 it moves to the next area, 2-0. From 3-8 it
            // reads 0-0 and Next goes home. Only the two level 8 rows show an interstitial.
            int shown = AdMobHandler.Instance.interstitial.shownCount;
            GamePlay play = Win(area, level, 100);
            Assert.Equal(shown + interstitials, AdMobHandler.Instance.interstitial.shownCount);
            Assert.Equal(unlocked, PlayerPrefs.GetInt("currPlayerArea") + "-" + PlayerPrefs.GetInt("currPlayerLevel"));
            // The next scene is registered after the win and before Next is clicked.
            NextScene(next);
            Click(play.btn_NextW);
            Frames(1f);
            Assert.NotNull(GameObject.Find("Loaded " + next));
        }

        [Theory]
        [InlineData(50, 0, true)]
        [InlineData(49, 49, false)]
        public void SaveMeTakesFiftyCoinsAndRespawnsThePlayer(int coins, int coinsLeft, bool respawned)
        {
            GamePlay play = Play(quest: QUEST.KILL, maxQ: 5);
            Frames(3f);
            GameState.DataPlayer.coin = coins;
            PlayerController player = play.playerController;
            // Losing all HP opens the lose window and freezes time within 1 s. The label shows the
            // coins against the price of 50.
            player.ChangeHP(-player.tank.maxHP);
            Frames(1f);
            Assert.Equal((0f, Vector3.zero), (Time.timeScale, play.LoseWindow.transform.position));
            Assert.Equal(coins + " / 50", GameObject.Find("1.lbl_Coin").GetComponent<UILabel>().text);

            // With 50 coins, Save me spends all of them, restores full HP and moves the lose
            // window back to (0,10,0). With 49, nothing changes.
            Click(play.btn_SaveMe);
            Frames(1f);
            Assert.Equal(coinsLeft, PlayerPrefs.GetInt("coin"));
            Assert.Equal(respawned ? player.tank.maxHP : 0, player.tank.currHP);
            Assert.Equal(respawned ? new Vector3(0, 10, 0) : Vector3.zero, play.LoseWindow.transform.position);
            // Time stays frozen right after the respawn and runs again only after a further 3 s.
            Assert.Equal(0f, Time.timeScale);
            Frames(3f);
            Assert.Equal(respawned ? 1f : 0f, Time.timeScale);
            NoErrors();
        }

        [Theory]
        [InlineData(QUEST.DEFEND, false, false)]
        [InlineData(QUEST.DEFEND, true, true)]
        [InlineData(QUEST.KILL, false, true)]
        public void OnDefendLevelsTheRespawnOfferHidesWhileThePlayerLives(QUEST quest, bool playerDead, bool offered)
        {
            GamePlay play = Play(quest: quest, maxQ: 5);
            Frames(3f);
            // On a defend level, GameLose with the player alive hides the ReSpawn offer. A dead
            // player, or any kill level, still gets it, and time is frozen in all three rows.
            if (playerDead) play.playerController.ChangeHP(-play.playerController.tank.maxHP);
            else play.GameLose();
            Assert.Equal(offered, GameObject.Find("ReSpawn") != null);
            Assert.Equal(0f, Time.timeScale);
        }

        [Fact]
        public void DefendModeSpawnsEachWaveOnThePatrolRoute()
        {
            Scenes.Persistent();
            EngineHost.Step();
            // The enemies that defend mode spawns are loaded as resources by name, each with a
            // PatrolController.
            foreach (string name in new[] { "Normal", "Tanker", "Hunter" })
                EngineHost.AddResource("Prefabs/Tank/Enemy/" + name, EnemyPrefab(name, patrol: true));
            Transform parent = null, end = null;
            PatrolRoute route = null;
            // The spawn parent and a one-point patrol route are set on GamePlayDefend inside
            // setup, before the level starts.
            var play = (GamePlayDefend)Scenes.Level(1, 3, QUEST.DEFEND, gamePlayType: typeof(GamePlayDefend), setup: () =>
            {
                var defend = GameObject.Find("GamePlay").GetComponent<GamePlayDefend>();
                defend.NormalParent = parent = Scenes.Go("NormalParent").transform;
                parent.position = new Vector3(40, 0, 0);
                defend.PatrolRoot = route = Scenes.Add<PatrolRoute>("Route");
                end = Scenes.Go("End", route).transform;
                end.position = new Vector3(40, 0.5f, 20);
                route.points = new[] { end };
            });
            // The defend quest target is 15, the same as the total number of enemies spawned
            // below.
            Assert.Equal(15, play.maxQ);
            string Spawned() => string.Join(",", Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).name));

            // 3.5 s of countdown plus 3.4 s brings the first Normal tank, spawned as a tower type
            // and assigned the route.
            Frames(3.5f + 3.4f);
            Assert.Equal("Normal(Clone)", Spawned());
            GameObject first = parent.GetChild(0).gameObject;
            Assert.Equal(TANK_TYPE.TOWER, first.GetComponent<TankEnemyController>().EtankType);
            Assert.Same(route, first.GetComponent<PatrolController>().route);
            // Six seconds later, four Normals and one Tanker have spawned.
            Frames(6f);
            Assert.Equal("Normal(Clone),Normal(Clone),Normal(Clone),Normal(Clone),Tanker(Clone)", Spawned());
            // After 62 s more, all 15 are out, 6 of them Hunters, and the first has driven to
            // within 0.1 of the route's end point.
            Frames(62f);
            Assert.Equal(15, parent.childCount);
            Assert.Equal(6, Spawned().Split(',').Count(n => n == "Hunter(Clone)"));
            Assert.True(Vector3.Distance(end.position, first.transform.position) < 0.1f);
            NoErrors();
        }

        [Theory]
        [InlineData(QUEST.KILL)]
        [InlineData(QUEST.COLLECT)]
        [InlineData(QUEST.COLLECT_KEYS)]
        [InlineData(QUEST.DEFEND)]
        public void OnlyTheLevelsQuestTypeCounts(QUEST quest)
        {
            GamePlay play = Play(quest: quest, maxQ: 5);
            // One enemy killed, one water bottle and one key, each of which could count for a
            // different quest.
            var enemy = Object.Instantiate(EnemyPrefab("Normal", patrol: false), new Vector3(40, 0, 0), Quaternion.identity);
            EngineHost.Step();
            TankEnemyController tank = enemy.GetComponent<TankEnemyController>();
            tank.ChangeHP(-tank.tank.maxHP);
            PickUp(ITEMTYPE.WATERBOTTLE);
            PickUp(ITEMTYPE.KEY_WIN);
            // Only the counter of the level's own quest type moves to 1, and on defend levels none
            // of these events counts. The score is 10 for all four types.
            Assert.Equal(quest == QUEST.DEFEND ? 0 : 1, play.currQ);
            Assert.Equal(10, play.score);
            NoErrors();
        }

        [Theory]
        [InlineData(QUEST.BOSS, true)]
        [InlineData(QUEST.DEFEND, true)]
        [InlineData(QUEST.KILL, false)]
        public void DoneQuestWinsBossAndDefendLevels(QUEST quest, bool wins)
        {
            GamePlay play = Play(quest: quest, maxQ: 5);
            // DoneQuest wins boss and defend levels at once. On a kill level the win window stays
            // at (0,10,0).
            play.DoneQuest();
            Frames(1f);
            Assert.Equal(wins ? Vector3.zero : new Vector3(0, 10, 0), play.WinWindow.transform.position);
        }
    }
}
