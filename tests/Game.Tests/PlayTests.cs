/*
 * Covers a level from loading to leaving it: the loader building map tiles before the level scene
 * activates, the start countdown and immortality, the first-level tutorial, the HUD counters drawn
 * with digit images, bullet switching and ammo, bought packs, the player turret, and pause with
 * its replay and home buttons. Most tests load the persistent setup, step once, build a level with
 * Scenes.Level and wait 3.5 s so play has begun. The loading test instead registers its own map
 * bytes, tile prefab, material, scenes and asset-bundle entry, and steps the loader in tiny time
 * slices to catch the moment the level scene activates.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>Level loading, start of play, HUD counters, weapons and packs, pause and its buttons.</summary>
    public class PlayTests : GameTest
    {
        // The loader builds the map's tiles one call at a time and holds the level scene back until they all exist.
        [Fact]
        public void LevelLoading_BuildsTilesThenActivatesLevelScene()
        {
            // The tile material is found by its name 1_2 under Material/Envi.
            var stone = new Material(null) { name = "1_2" };
            EngineHost.AddResource("Material/Envi/1_2", stone);
            Scenes.Persistent();
            EngineHost.Step();
            GameState.currArea = 0;
            GameState.currLevel = 2;
            // LoadMesh holds two index lists. Each LoadTileTools entry gives position, rotation,
            // mesh index, material name and layer, as the second tile's assertions below confirm.
            AtlasMgr.ListByteDecompress.Add(new DATAIMPORT
            {
                path = "Map", filename = "Level_0_2.json",
                ListBytes = System.Text.Encoding.UTF8.GetBytes("{\"LoadMesh\":[[0,1,2],[2,1,0,0,1,2]],\"LoadTileTools\":["
                    + "[[1,0,2],[0,90,0],0,\"1_2\",8],[[3,0,4],[0,180,0],1,\"1_2\",9],[[5,0,6],[0,0,0],1,\"1_2\",8],[[7,0,8],[0,0,0],0,\"1_2\",8]]}")
            });
            // The tile template the loader finds at Prefabs/TileToolModel.
            GameObject template = EngineHost.Prefab("TileToolModel");
            template.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new Vector3[3], triangles = new[] { 0, 1, 2 } };
            template.AddComponent<MeshRenderer>();
            EngineHost.AddResource("Prefabs/TileToolModel", template);
            SceneDataLoader loader = null;
            EngineHost.AddScene("2.Play", () => loader = Scenes.Wire(Scenes.Add<SceneDataLoader>("LoadObject")));
            // Stays -1 until the level scene is built, then records how many tiles existed at that
            // moment.
            int tilesAtActivation = -1;
            EngineHost.AddScene("Level_0_2", () =>
            {
                tilesAtActivation = GameObject.Find("LoadObject").transform.Find("tempObject").childCount;
                Scenes.Go("Game World").AddComponent<Apex.WorldGeometry.GridComponent>();
            });
            // The navigation grid data is served from the asset-bundle store under the level's
            // key.
            var matrix = ScriptableObject.CreateInstance<Apex.WorldGeometry.CellMatrixData>();
            AssetBundles.AssetBundleManager.Assets["matrix/0_2/Level_0_2"] = matrix;
            EngineHost.AddScene("Level_0_3", () => Scenes.Go("Level3Marker"));

            SceneManager.LoadScene("2.Play", LoadSceneMode.Additive);
            // Tiny steps advance the loader a call at a time, for at most 30 steps until the label
            // reads 50%. loader stays null until the 2.Play scene is built.
            for (int i = 0; i < 30 && loader?.lbl_LoadingPercent.text != "50%"; i++) EngineHost.Step(0.00001f);
            AssetBundles.AssetBundleManager.Assets.Clear();
            // Area 0, level 2 is shown as Area 1 - Level 3.
            Assert.Equal("Loading\nArea 1 - Level 3", loader.lbl_LoadingState.text);
            Assert.Equal(0.5f, loader.spr_Loading.fillAmount);
            Assert.Equal("TRACKING LoadLevel Level_0_2", API_WebGame.Instance.Logs.Last());
            // At 50% the level scene has not been built yet.
            Assert.Equal(-1, tilesAtActivation);
            for (int i = 0; i < 10 && tilesAtActivation < 0; i++) EngineHost.Step(0.00001f);
            // When the level scene is built, all 4 tiles already exist and the bar is full.
            Assert.Equal(4, tilesAtActivation);
            Assert.Equal((1f, "100%"), (loader.spr_Loading.fillAmount, loader.lbl_LoadingPercent.text));
            Transform tiles = loader.transform.Find("tempObject");
            // The second tile sits at (3,0,4), turned 180 degrees about y, on layer 9, with the
            // registered material and mesh 1.
            Transform second = tiles.GetChild(1);
            Assert.Equal(new Vector3(3, 0, 4), second.position);
            Assert.Equal(180f, second.eulerAngles.y, 3);
            Assert.Equal(9, second.gameObject.layer);
            Assert.Same(stone, second.GetComponent<MeshRenderer>().sharedMaterial);
            Assert.Equal(new[] { 2, 1, 0, 0, 1, 2 }, second.GetComponent<MeshFilter>().sharedMesh.triangles);
            // Tiles naming the same mesh index share one Mesh object.
            Assert.Same(second.GetComponent<MeshFilter>().sharedMesh, tiles.GetChild(2).GetComponent<MeshFilter>().sharedMesh);
            Assert.Equal(new[] { 0, 1, 2 }, tiles.GetChild(3).GetComponent<MeshFilter>().sharedMesh.triangles);

            // The level's Game World receives the matrix as its grid.
            loader.LoadGameWorld();
            Assert.Same(matrix, GameObject.Find("Game World").GetComponent<Apex.WorldGeometry.GridComponent>().grid);

            // Moving on unloads Level_0_2 with its Game World and loads Level_0_3.
            loader.LoadNextLevel("Level_0_2", "Level_0_3");
            Frames(0.1f);
            Assert.Null(GameObject.Find("Game World"));
            Assert.NotNull(GameObject.Find("Level3Marker"));
            NoErrors();
        }

        static GameObject Child(string parent, string name) => GameObject.Find(parent).transform.Find(name).gameObject;

        static string[] Names(params UITexture[] digits) => digits.Select(d => d.mainTexture.name).ToArray();

        // Frozen with Ready/Go up; after 3 s of real time the world runs, the HUD is on and the player is immortal for a while.
        [Fact]
        public void StartOfPlay_CountdownThenPlayWithTemporaryImmortality()
        {
            Scenes.Persistent();
            EngineHost.Step();
            // Controller setting 1 shows the navigation joystick and leaves touch-to-shoot off.
            GameState.DataSetting.controller = 1;
            GamePlay play = Scenes.Level(0, 1);
            PlayerController player = play.playerController;
            // At 2.5 s time is still 0, and the HUD anchor, health bar and joystick are hidden.
            Frames(2.5f);
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Child("BlackTransparent", "Ready").activeSelf && Child("BlackTransparent", "Go").activeSelf);
            Assert.False(Child("UI Root", "Anchor").activeSelf);
            Assert.False(player.HPPheath.gameObject.activeSelf || play.MoveJoystick.activeSelf);

            Frames(1f);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(Child("UI Root", "Anchor").activeSelf && player.HPPheath.gameObject.activeSelf && play.MoveJoystick.activeSelf);
            Assert.True(play.NavigationJoystick.activeSelf);
            Assert.False(play.isTouch2Shot);
            // A 10 HP hit right after the start leaves HP unchanged, while the same hit 3 s later
            // takes 10.
            int hp = player.tank.currHP;
            player.ChangeHP(-10);
            Assert.Equal(hp, player.tank.currHP);
            Frames(3f);
            player.ChangeHP(-10);
            Assert.Equal(hp - 10, player.tank.currHP);
            NoErrors();
        }

        // The Level_0_0 tutorial shows on a first run only (saved flag), never on a replay.
        [Theory]
        [InlineData(false, false, true)]
        [InlineData(true, false, false)]
        [InlineData(true, true, false)]
        public void StartOfPlay_Level00TutorialOnce(bool seenBefore, bool replay, bool shown)
        {
            Scenes.Persistent();
            EngineHost.Step();
            // The saved flag decides whether this is a first run. The replay row also clears the
            // in-memory flag before replaying, and still gets no tutorial.
            PlayerPrefs.SetInt("is_Tut_Level_0_0", seenBefore ? 1 : 0);
            GameState.DataTutorial = new Tutorial();
            GamePlay play = Scenes.Level(0, 0);
            if (replay)
            {
                Frames(3.5f);
                GameState.DataTutorial.is_Tut_Level_0_0 = 0;
                Click(play.btn_ReplayP);
                Frames(0.2f);
            }
            Frames(4f);
            // A shown tutorial keeps time frozen and fills the message label. In every row the
            // flag ends up saved as 1.
            Assert.Equal(shown ? 0f : 1f, Time.timeScale);
            Assert.Equal(shown, TutorialHandle.Instance.MessageLabel.text != "");
            Assert.Equal(1, PlayerPrefs.GetInt("is_Tut_Level_0_0"));
            NoErrors();
        }

        // The level clock, score and quest counter are drawn with digit images.
        [Fact]
        public void HudCounters_ShowTimeScoreAndQuestDigits()
        {
            Scenes.Persistent();
            EngineHost.Step();
            GamePlay play = Scenes.Level(0, 1, QUEST.KILL, 20);
            Frames(3.5f);
            // 125 one-second steps make the clock read 02:05. Texture names are the digit followed
            // by a suffix: _1 for time, _2 for score, _3 for quest.
            EngineHost.Run(125f, 1f);
            Assert.Equal(new[] { "0_1", "2_1", "0_1", "5_1" }, Names(play.Time0, play.Time1, play.Time2, play.Time3));

            // 12340 + 5 = 12345, shown one digit per image.
            play.AddScore(12340);
            play.AddScore(5);
            Assert.Equal(new[] { "1_2", "2_2", "3_2", "4_2", "5_2" }, Names(play.Score0, play.Score1, play.Score2, play.Score3, play.Score4));

            // The quest counter shows 00 of 20, then 07 of 20 after ChangeQuest(7).
            Assert.Equal(new[] { "0_3", "0_3", "2_3", "0_3" }, Names(play.Quest0, play.Quest1, play.Quest2, play.Quest3));
            play.ChangeQuest(7, QUEST.KILL);
            Assert.Equal(new[] { "0_3", "7_3", "2_3", "0_3" }, Names(play.Quest0, play.Quest1, play.Quest2, play.Quest3));
            NoErrors();
        }

        // Bullet buttons switch the shot and its glow; a special button greys out at 0 shots and comes back with ammo.
        [Fact]
        public void Weapons_SwitchSpendAndRefill()
        {
            Scenes.Persistent();
            EngineHost.Step();
            // The 3-ray pack set before loading gives 10 shots. Without the artillery pack,
            // artillery sits at 0, disabled and grey.
            GameState.is3RayPack = true;
            GamePlay play = Scenes.Level(0, 1);
            PlayerController player = play.playerController;
            Frames(3.5f);
            Assert.Equal("10", play.lbl_3RayBullet.text);
            Assert.Equal("0", play.lbl_ArtilleryBullet.text);
            Assert.False(play.btn_ArtilleryBullet.enabled);
            Assert.Equal(Color.gray, play.btn_Texture_ArtilleryBullet.color);

            Click(play.btn_3RayBullet);
            Assert.Same(player.ray3Bullet, player.currBullet);
            Assert.True(play.btn_Glow_3RayBullet.activeSelf);
            Assert.False(play.btn_Glow_NormalBullet.activeSelf);
            // Ten shots, 1.1 s apart, use up all 10 three-ray shots.
            for (int i = 0; i < 10; i++)
            {
                play.Touch2Screen(new Vector3(5, 0, 5));
                Frames(1.1f);
            }
            // At 0 the button greys out, and the player falls back to the normal bullet and its
            // glow.
            Assert.Equal("0", play.lbl_3RayBullet.text);
            Assert.False(play.btn_3RayBullet.enabled);
            Assert.Equal(Color.gray, play.btn_Texture_3RayBullet.color);
            Assert.Same(player.normalBullet, player.currBullet);
            Assert.True(play.btn_Glow_NormalBullet.activeSelf);
            Assert.False(play.btn_Glow_3RayBullet.activeSelf);

            GameObject ammo = Scenes.Go("Ammo");
            Item item = ammo.AddComponent<Item>();
            item.type = ITEMTYPE.RAY3;
            item.ray3 = 3;
            ammo.AddComponent<ItemController>();
            // Picking up 3 shots re-enables the button and turns it white.
            EngineHost.SendMessage(ammo, "OnTriggerEnter", player.GetComponent<Collider>());
            Assert.Equal("3", play.lbl_3RayBullet.text);
            Assert.True(play.btn_3RayBullet.enabled);
            Assert.Equal(Color.white, play.btn_Texture_3RayBullet.color);
            NoErrors();
        }

        // Packs bought before a level apply to that level only; the shield pack blocks 5 hits.
        [Fact]
        public void Packs_ApplyToOneLevelOnly()
        {
            Scenes.Persistent();
            EngineHost.Step();
            // Every pack flag is cleared as the level loads, which is why packs cover only this
            // level.
            GameState.isDMGBooter = GameState.isHealthBooter = GameState.isShieldPack = true;
            GameState.isArtilleryPack = GameState.isRocketPack = true;
            GamePlay play = Scenes.Level(0, 1);
            PlayerController player = play.playerController;
            Assert.False(GameState.isDMGBooter || GameState.isHealthBooter || GameState.isShieldPack || GameState.isArtilleryPack || GameState.isRocketPack);
            // The packs give 10 artillery and 10 rocket shells and an imaxBullet of 10, raise
            // normal damage from 10-15 to 15-22, and raise HP from 120 to 156. ray3 stays 0
            // without its own pack.
            Assert.Equal(new[] { 10, 10, 0, 10 }, new[] { player.artilleryBullet.maxShoot, player.rocketBullet.maxShoot, player.ray3Bullet.maxShoot, player.imaxBullet });
            Assert.Equal(new[] { 15, 22 }, new[] { player.normalBullet.minDMG, player.normalBullet.maxDMG });
            Assert.Equal(new[] { 156, 156 }, new[] { player.tank.maxHP, player.tank.currHP });
            var packs = GameObject.Find("5.PackageUse").transform;
            Assert.True(packs.Find("0.DMGBooter").gameObject.activeSelf && packs.Find("1.HealthBooter").gameObject.activeSelf);
            Assert.True(packs.Find("2.SheildPack").gameObject.activeSelf);
            // 7 s is past the countdown and the immortal period. The shield then absorbs 5 hits of
            // 10 and hides, and the sixth hit costs 10.
            Frames(7f);
            for (int i = 0; i < 5; i++) player.ChangeHP(-10);
            Assert.Equal(156, player.tank.currHP);
            Assert.False(packs.Find("2.SheildPack").gameObject.activeSelf);
            player.ChangeHP(-10);
            Assert.Equal(146, player.tank.currHP);

            // After a replay: no artillery or rocket shells, imaxBullet 5, damage 10-15, HP 120,
            // no shield and no pack icons.
            Click(play.btn_ReplayP);
            Frames(0.2f);
            player = GamePlay.Instance.playerController;
            Assert.Equal(new[] { 0, 0, 5 }, new[] { player.artilleryBullet.maxShoot, player.rocketBullet.maxShoot, player.imaxBullet });
            Assert.Equal(new[] { 10, 15, 120, 0 }, new[] { player.normalBullet.minDMG, player.normalBullet.maxDMG, player.tank.maxHP, player.blockDameShield });
            Assert.False(GameObject.Find("5.PackageUse").transform.Find("0.DMGBooter").gameObject.activeSelf);
            NoErrors();
        }

        // The player turret needs item 6 bought (only this test grants it) and serves once a level.
        [Fact]
        public void PlayerTurret_NeedsItem6AndServesOncePerLevel()
        {
            Scenes.Persistent();
            EngineHost.Step();
            GamePlay play = Scenes.Level(0, 1);
            Frames(3.5f);
            // The turret prefab, and a button bound to its handler, are added after the level has
            // started.
            EngineHost.AddResource("Prefabs/Tank/Player/PlayerTurret", EngineHost.Prefab("PlayerTurret"));
            play.btn_PlayerTurret = Scenes.Add<UIButton>("btn_PlayerTurret");
            EventDelegate.Set(play.btn_PlayerTurret.onClick, play.btn_PlayerTurret_Click);
            // Without item 6, the click spawns nothing and the button stays enabled.
            Click(play.btn_PlayerTurret);
            Assert.Null(GameObject.Find("PlayerTurret(Clone)"));
            Assert.True(play.btn_PlayerTurret.enabled);

            // With item 6 owned, the turret appears at the player's position, and the button is
            // disabled and given its disabled colour.
            GameState.DataPlayer.ListItemTank[6] = 1;
            play.playerController.transform.position = new Vector3(4, 0, 2);
            Click(play.btn_PlayerTurret);
            GameObject turret = GameObject.Find("PlayerTurret(Clone)");
            Assert.Equal(new Vector3(4, 0, 2), turret.transform.position);
            Assert.False(play.btn_PlayerTurret.enabled);
            Assert.Equal(play.btn_PlayerTurret.disabledColor, play.btn_PlayerTurret.defaultColor);
            // After the turret is destroyed, calling the handler directly spawns no second turret
            // this level.
            Object.Destroy(turret);
            EngineHost.Step();
            play.btn_PlayerTurret_Click();
            Assert.Null(GameObject.Find("PlayerTurret(Clone)"));
            NoErrors();
        }

        // Pause freezes and slides the window in with the banner; resume slides it back and only then runs the world.
        [Fact]
        public void Pause_ThenResumeAfterTheSlide()
        {
            Scenes.Persistent();
            EngineHost.Step();
            GamePlay play = Scenes.Level(0, 1);
            Frames(3.5f);
            Assert.False(AdMobHandler.Instance.bannerView.isShown);
            // Besides freezing time and showing the banner, pausing turns on BG_Black and hides
            // the move joystick. The window reaches WindowMoveTo within 0.6 s.
            Click(play.btn_Pause);
            Assert.Equal(0f, Time.timeScale);
            Assert.True(AdMobHandler.Instance.bannerView.isShown);
            Assert.True(play.BG_Black.activeSelf);
            Assert.False(play.MoveJoystick.activeSelf);
            Frames(0.6f);
            Assert.Equal(play.WindowMoveTo.position, play.PauseWindow.transform.position);

            // The banner hides on the click itself. At 0.3 s time is still 0, and by 0.6 s it is 1
            // with the window back at WindowMoveFrom.
            Click(play.btn_ResumeP);
            Assert.False(AdMobHandler.Instance.bannerView.isShown);
            Frames(0.3f);
            Assert.Equal(0f, Time.timeScale);
            Frames(0.3f);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(play.WindowMoveFrom.position, play.PauseWindow.transform.position);
            Assert.False(play.BG_Black.activeSelf);
            Assert.True(play.MoveJoystick.activeSelf);
            NoErrors();
        }

        // Replay reloads the level scene (with a web log line); home loads "1.Home" with time running again.
        [Fact]
        public void Pause_ReplayReloadsLevel_HomeLoadsHome()
        {
            Scenes.Persistent();
            EngineHost.Step();
            // The home scene is registered with a HomeMenu object to detect that it loaded.
            EngineHost.AddScene("1.Home", () => Scenes.Go("HomeMenu"));
            GamePlay play = Scenes.Level(0, 1);
            Frames(3.5f);
            Click(play.btn_Pause);
            Click(play.btn_ReplayP);
            // Replay sets GameState.isReplay at once and logs the level name.
            Assert.True(GameState.isReplay);
            Assert.Equal("TRACKING Replay Level_0_1", API_WebGame.Instance.Logs.Last());
            Frames(0.2f);
            // After the reload the old GamePlay is destroyed (play == null uses Unity's
            // destroyed-object check) and a new one exists. Time is frozen again until its 3.5 s
            // start has passed.
            Assert.True(play == null);
            Assert.NotNull(GamePlay.Instance);
            Assert.Equal(0f, Time.timeScale);
            Frames(3.5f);
            Assert.Equal(1f, Time.timeScale);

            Click(GamePlay.Instance.btn_Pause);
            Click(GamePlay.Instance.btn_HomeP);
            // Time is 1 as soon as Home is clicked. After 0.2 s, 1.Home is loaded and the level's
            // GamePlay is gone.
            Assert.Equal(1f, Time.timeScale);
            Frames(0.2f);
            Assert.NotNull(GameObject.Find("HomeMenu"));
            Assert.Null(GameObject.Find("GamePlay"));
            NoErrors();
        }
    }
}
