/*
 * Tests saved records, purchases and several small game components against the engine host. Each
 * test builds only the objects it needs through Scenes, advances time with Frames or
 * EngineHost.Step, and then reads back PlayerPrefs, GameCenter reports, transforms or textures.
 * Tests of persistence call EngineHost.Reset(Dir) and then add a second GameState, so that one
 * sees only what the first wrote to the test's own data directory. GameCenter.Instance.Reports is
 * cleared just before the action under test, so its count and indices come from that action alone.
 */
using System.Collections.Generic;
using System.Linq;
using ProGrids;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RecordsAndPartsTests : GameTest
    {
        // 36 records' stars summed and reported.
        [Fact]
        public void TotalStarsSumAllRecordsAndAreReported()
        {
            // GameState is added first so its first-launch defaults exist; the two SetString calls
            // then overwrite two of the 36 records.
            Scenes.Add<GameState>("GameState");
            // The third comma field is read as the star count: 3 here and 2 in the next record,
            // which gives the total of 5 asserted below.
            PlayerPrefs.SetString("0-0", "0,01:10,3,900");
            PlayerPrefs.SetString("3-8", "3,02:00,2,400");
            // Cleared after GameState's startup, so only what LoadTotalStar reports is counted.
            GameCenter.Instance.Reports.Clear();

            Assert.Equal(5, new DatabaseLevel().LoadTotalStar());
            List<string> reports = GameCenter.Instance.Reports;
            Assert.Equal(5, reports.Count);
            // The leaderboard score comes first, and four achievement reports follow at indices 1
            // to 4.
            Assert.Equal("score 5 LEADERBOARD_ID_STAR_PLACEHOLDER", reports[0]);
            // As percentages, 18.518 is 5/27 and the 4.629 checked at index 4 is 5/108.
            Assert.StartsWith("achievement ACHIEVEMENT_ID_1_PLACEHOLDER 18.518", reports[1]);
            Assert.StartsWith("achievement ACHIEVEMENT_ID_4_PLACEHOLDER 4.629", reports[4]);
        }

        // As the level scene loads, the play screen's widgets get their atlas images; a missing item the blank placeholder.
        [Fact]
        public void PlayScreenWidgetsGetTheirAtlasImages()
        {
            // The three UI items come from the "Atlas/UI" atlas, while control_table lives in a
            // second atlas, "Atlas/BG", so the lookup must search more than one atlas.
            AtlasMgr atlas = Scenes.Atlas("black_transparent", "0_2", "glow");
            atlas.MyAtlas.Add(new AtlasInfo { Name = "Atlas/BG", Items = new List<AtlasItem> {
                new AtlasItem(0, 1, "Atlas/BG", "control_table") { STexture = new Texture2D(2, 2) { name = "control_table" } } } });
            SUIPlay ui = null;
            // The builder runs only when the scene load is processed, so ui stays null until the
            // Step below; Wire fills SUIPlay's empty widget fields before it starts.
            EngineHost.AddScene("Level_0_1", () => ui = Scenes.Wire(Scenes.Add<SUIPlay>("SUIPlay")));
            UnityEngine.SceneManagement.SceneManager.LoadScene("Level_0_1");
            EngineHost.Step();

            UITexture[] widgets = { ui.Root_BG_Black, ui.Root_Score_4, ui.Root_Button_Glow3, ui.Root_Pause_BG, ui.Root_BlackTran, ui.Root_Score_Title };
            // Both Root_BG_Black and Root_BlackTran use black_transparent; Root_Score_Title asks
            // for an item no atlas holds and gets the placeholder, whose name is empty.
            Assert.Equal(new[] { "black_transparent", "0_2", "glow", "control_table", "black_transparent", "" }, widgets.Select(w => w.mainTexture.name));
            // The placeholder is a 2x2 texture, the same size AtlasAndPackedFileLookup checks for
            // misses.
            Assert.Equal((2, 2), (ui.Root_Score_Title.mainTexture.width, ui.Root_Score_Title.mainTexture.height));
            NoErrors();
        }

        // Area progress saved; earlier areas reported done.
        [Fact]
        public void AreaProgressIsSavedAndReported()
        {
            Scenes.Add<GameState>("GameState");
            GameCenter.Instance.Reports.Clear();
            // Moving to area 2, level 3 reports areas 0 and 1 at 100 and area 2 at 33.33, which is
            // 3 of 9 as a percentage.
            GameState.DataPlayer.UpdateDataLevel(2, 3);

            List<string> reports = GameCenter.Instance.Reports;
            Assert.Equal(new[] { "achievement ACHIEVEMENT_AREA_0_ID 100", "achievement ACHIEVEMENT_AREA_1_ID 100" }, reports.Take(2));
            Assert.StartsWith("achievement ACHIEVEMENT_AREA_2_ID 33.33", Assert.Single(reports.Skip(2)));
            // After the reset, currArea and currLevel can only come from what was saved.
            EngineHost.Reset(Dir);
            Scenes.Add<GameState>("GameState");
            Assert.Equal((2, 3), (GameState.DataPlayer.currArea, GameState.DataPlayer.currLevel));
        }

        // Coins, packs and items saved for the next launch.
        [Fact]
        public void CoinPacksAndItemsAreSaved()
        {
            Scenes.Add<GameState>("GameState");
            Player player = GameState.DataPlayer;
            // Index 2 of the six packs and index 6 of the seven items are set, so the arrays read
            // back must match position for position.
            player.coin = 320;
            player.ListPackTank[2] = 1;
            player.ListItemTank[6] = 1;
            // All three Update calls run before the reset, because the checks read from a fresh
            // GameState.
            player.UpdateCoin();
            player.UpdateListPackTank();
            player.UpdateListItemTank();

            EngineHost.Reset(Dir);
            Scenes.Add<GameState>("GameState");
            Assert.Equal(320, GameState.DataPlayer.coin);
            Assert.Equal(new[] { 0, 0, 1, 0, 0, 0 }, GameState.DataPlayer.ListPackTank);
            Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 1 }, GameState.DataPlayer.ListItemTank);
        }

        // The banner slides in on real time (world frozen), holds 2 s, slides back and destroys itself.
        [Fact]
        public void SliderBannerSlidesInHoldsAndLeaves()
        {
            Scenes.Atlas("black_transparent");
            // A time scale of 0 freezes scaled time, so the banner can only move if it runs on
            // unscaled time.
            Time.timeScale = 0f;
            var banner = Scenes.Go("Banner");
            // The banner is kept inactive while its fields are set, because Unity runs Awake and
            // OnEnable only once the GameObject is active.
            banner.SetActive(false);
            var slider = banner.AddComponent<SliderController>();
            slider.StartPoint = Scenes.Go("Start").transform;
            slider.StartPoint.position = new Vector3(0, 10, 0);
            slider.EndPoint = Scenes.Go("End").transform;
            slider.BackGround = banner.AddComponent<UITexture>();
            banner.transform.position = slider.StartPoint.position;
            banner.SetActive(true);

            // Enabling the banner gives its background the black_transparent atlas texture.
            Assert.Equal("black_transparent", slider.BackGround.mainTexture.name);
            // After 2.6 s the banner rests at EndPoint, which is at the origin.
            Frames(2.6f);
            Assert.Equal(Vector3.zero, banner.transform.position);
            Frames(1f);
            // One second later it lies between the two points, on its way back toward y = 10.
            Assert.InRange(banner.transform.position.y, 1f, 9f);
            Frames(1f);
            // Unity's overloaded == reports a destroyed object as null.
            Assert.True(banner == null);
            NoErrors();
        }

        // A parked bullet is stopped and moved away; the oldest parked one is reused first.
        [Fact]
        public void PoolReusesOldestParkedBullet()
        {
            Scenes.Add<PoolController>("Pool");
            // One step lets PoolController initialize before its static methods are used.
            EngineHost.Step();
            GameObject prefab = EngineHost.Prefab("Shot");
            prefab.AddComponent<Rigidbody>();
            Transform point = Scenes.Go("Point").transform;
            point.position = new Vector3(3, 0, 4);

            GameObject first = PoolController.InitBullet(prefab, point), second = PoolController.InitBullet(prefab, point);
            first.GetComponent<Rigidbody>().velocity = Vector3.one;
            PoolController.AddPool(first);
            PoolController.AddPool(second);
            // Parking zeroes the velocity and moves the bullet to (1000, 1000, 1000).
            Assert.Equal((Vector3.zero, new Vector3(1000, 1000, 1000)), (first.GetComponent<Rigidbody>().velocity, first.transform.position));

            // first was parked before second, so the next InitBullet returns first, placed at
            // point, and second stays as the only pooled entry.
            Assert.Same(first, PoolController.InitBullet(prefab, point));
            Assert.Equal(point.position, first.transform.position);
            Assert.Equal(second, Assert.Single(PoolController.Bullet));
        }

        // An effect is destroyed once it and its children stopped; OnlyDeactivate keeps it.
        [Fact]
        public void ShurikenEffectDestroysItselfOnceNoParticlesLive()
        {
            var effects = new List<GameObject>();
            // Two effects run side by side, one destroying itself and one using OnlyDeactivate.
            foreach (bool onlyDeactivate in new[] { false, true })
            {
                var effect = Scenes.Add<WFX_AutoDestructShuriken>("Effect");
                effect.OnlyDeactivate = onlyDeactivate;
                effect.GetComponent<ParticleSystem>().duration = 1f;
                // The child system runs for 2 s, longer than the parent's 1 s, so the effect must
                // wait for the child too.
                Scenes.Add<ParticleSystem>("Sparks", effect).duration = 2f;
                effects.Add(effect.gameObject);
            }
            // At 1.8 s the child is still playing; by 2.8 s both have stopped, so the first effect
            // is gone while the OnlyDeactivate one still exists.
            Frames(1.8f);
            Assert.True(effects[0] != null);
            Frames(1f);
            Assert.True(effects[0] == null);
            Assert.True(effects[1] != null);
        }

        // The light toggles every 0.05 s (two frames at 30 fps).
        [Fact]
        public void LightFlickers()
        {
            var light = Scenes.Add<WFX_LightFlicker>("Flash").GetComponent<Light>();
            var states = new List<bool>();
            // Over six single steps the state flips every second frame, and it is off on the first
            // step.
            for (int i = 0; i < 6; i++) { EngineHost.Step(); states.Add(light.enabled); }
            Assert.Equal(new[] { false, false, true, true, false, false }, states);
        }

        // A copy of the mesh turns to face the camera.
        [Fact]
        public void ParticleMeshFacesTheCamera()
        {
            var camera = Scenes.Go("Camera", tag: "MainCamera");
            camera.AddComponent<Camera>();
            // Turning the camera 90 degrees about y maps (0,0,1) to (1,0,0) and (1,0,0) to
            // (0,0,-1), the vertices checked below.
            camera.transform.rotation = Quaternion.Euler(0, 90, 0);
            var shared = new Mesh { vertices = new[] { new Vector3(0, 0, 1), new Vector3(1, 0, 0) } };
            var effect = Scenes.Go("Effect");
            effect.SetActive(false);
            effect.AddComponent<WFX_ParticleMeshBillboard>();
            effect.GetComponent<ParticleSystemRenderer>().mesh = shared;
            effect.SetActive(true);
            // The message is sent by hand because the host renders nothing.
            EngineHost.SendMessage(effect, "OnWillRenderObject");

            Mesh mesh = effect.GetComponent<ParticleSystemRenderer>().mesh;
            // The renderer gets its own copy of the mesh, and the shared mesh keeps its original
            // vertices.
            Assert.NotSame(shared, mesh);
            Assert.Equal(new Vector3(0, 0, 1), shared.vertices[0]);
            Assert.True(Vector3.Distance(new Vector3(1, 0, 0), mesh.vertices[0]) < 1e-4f);
            Assert.True(Vector3.Distance(new Vector3(0, 0, -1), mesh.vertices[1]) < 1e-4f);
        }

        // Trap and bullet damage roll from min up to max - 1.
        [Fact]
        public void TrapAndBulletDamageRollsExcludeTheirMaximum()
        {
            // The persistent objects are created and given a frame before Level builds the loader
            // and level scenes.
            Scenes.Persistent();
            EngineHost.Step();
            GamePlay play = Scenes.Level();
            Trap thorn = play.GetTrap("Thorn");
            Bullet bullet = play.GetBullet("Player", "Player0", BULLETTYPE.NORMAL);

            // 500 rolls per source must hit every value in the range and no other: 5 to 9 for the
            // thorn, and 10 to 14 for a bullet whose model has minDMG 10 and maxDMG 15.
            Assert.Equal(Enumerable.Range(5, 5), Enumerable.Range(0, 500).Select(_ => thorn.GetDMG()).Distinct().OrderBy(d => d));
            Assert.Equal(Enumerable.Range(10, 5), Enumerable.Range(0, 500).Select(_ => bullet.GetDMG()).Distinct().OrderBy(d => d));
        }

        /// <summary>
        /// Contains matches by reference within an array, Sum adds the components (1 + 2 + 3 = 6),
        /// and InFrustum tests points against a default camera at the origin looking along +z.
        /// </summary>
        [Fact]
        public void ProGridsExtensions()
        {
            Transform a = Scenes.Go("A").transform, b = Scenes.Go("B").transform;
            Assert.True(PGExtensions.Contains(new[] { b, a }, a));
            Assert.False(PGExtensions.Contains(new[] { b }, a));
            Assert.Equal(6f, PGExtensions.Sum(new Vector3(1, 2, 3)));
            Camera camera = Scenes.Add<Camera>("Camera");
            Assert.True(PGExtensions.InFrustum(camera, new Vector3(1, 1, 10)));
            Assert.False(PGExtensions.InFrustum(camera, new Vector3(0, 0, -10)));
            // This point is in front of the camera but too far to the side to fall inside the
            // view.
            Assert.False(PGExtensions.InFrustum(camera, new Vector3(20, 0, 10)));
        }
    }
}
