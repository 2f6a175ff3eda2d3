/*
 * Provides the shared test base and scene builders. GameTest gives every test a freshly reset
 * EngineHost world with its own temporary persistentDataPath, clears the static import list and
 * GameState flags, and deletes the directory on disposal. Scenes creates named GameObjects, fills
 * a component's empty public fields with child objects, hands in atlases and prefabs, and builds
 * the objects that outlive scene loads. Level registers a loader scene and a level scene with
 * EngineHost, loads the loader additively, and steps frames until GamePlay shows a mission text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one static world, as Unity's is: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test gets a fresh engine with its own persistentDataPath, so saved data does not leak between tests.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        /// <summary>
        /// A new GUID per instance; xUnit creates a new instance for every test, so each test gets
        /// its own directory.
        /// </summary>
        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "tankgame-tests", Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            Directory.CreateDirectory(Dir);
            EngineHost.Reset(Dir);
            // The static import list and GameState flags are set back here, so one test's values
            // do not reach the next.
            AtlasMgr.ListByteDecompress.Clear();
            GameState.isReplay = GameState.isDMGBooter = GameState.isHealthBooter = GameState.isShieldPack = false;
            GameState.isRocketPack = GameState.isArtilleryPack = GameState.is3RayPack = false;
            GameState.currArea = GameState.currLevel = 0;
        }

        public void Dispose()
        {
            EngineHost.Reset(Dir);
            // Deletion is best effort: an IOException, such as a file still in use, is ignored so
            // cleanup does not fail the test.
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }

        /// <summary>Presses a button as NGUI's touch handling does.</summary>
        protected static void Click(Component button) => EngineHost.SendMessage(button.gameObject, "OnClick");

        /// <summary>
        /// Advances the engine by the given number of seconds through EngineHost.Run.
        /// </summary>
        protected static void Frames(float seconds) => EngineHost.Run(seconds);

        /// <summary>
        /// Fails the test if the engine host logged any error.
        /// </summary>
        protected static void NoErrors() => Assert.Empty(EngineHost.Errors);
    }

    /// <summary>Builds the objects a scene would hold (scenes are engine data and are not written).</summary>
    public static class Scenes
    {
        /// <summary>
        /// The child is attached with worldPositionStays false, so it keeps its local defaults; the
        /// tag is set only when one is given.
        /// </summary>
        public static GameObject Go(string name, Component parent = null, string tag = null)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            if (tag != null) go.tag = tag;
            return go;
        }

        public static T Add<T>(string name, Component parent = null) where T : Component => Go(name, parent).AddComponent<T>();

        /// <summary>
        /// Links a component's empty inspector fields as a scene would: each GameObject, Transform or NGUI widget field
        /// gets a child object named after the field, arrays get six, lists start empty.
        /// </summary>
        public static T Wire<T>(T c) where T : Component
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // Fields hidden from the inspector or already holding a value are left alone;
                // value-type fields are never null, so they are always skipped.
                if (f.IsDefined(typeof(HideInInspector)) || f.GetValue(c) != null) continue;
                Type t = f.FieldType;
                // Arrays of a linkable type are handled first; otherwise a linkable field gets one
                // child, a List<> field gets a new empty list, and any other field stays null.
                if (t.IsArray && Linkable(t.GetElementType()))
                {
                    // Elements are named after the field plus an index, so a field X gets children
                    // X0 to X5.
                    Array a = Array.CreateInstance(t.GetElementType(), 6);
                    for (int i = 0; i < 6; i++) a.SetValue(Make(t.GetElementType(), f.Name + i, c), i);
                    f.SetValue(c, a);
                }
                else if (Linkable(t)) f.SetValue(c, Make(t, f.Name, c));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
            }
            return c;
        }

        /// <summary>
        /// Subclasses of the NGUI base types also count, so any widget, button-colour or
        /// progress-bar component can be created.
        /// </summary>
        static bool Linkable(Type t) => t == typeof(GameObject) || t == typeof(Transform) || t == typeof(Camera)
            || typeof(UIWidget).IsAssignableFrom(t) || typeof(UIButtonColor).IsAssignableFrom(t) || typeof(UIProgressBar).IsAssignableFrom(t);

        /// <summary>
        /// Creates a child of the component being wired; a GameObject or Transform field gets the
        /// child itself, and any other type is added to it as a component.
        /// </summary>
        static object Make(Type t, string name, Component parent)
        {
            GameObject go = Go(name, parent);
            if (t == typeof(GameObject)) return go;
            if (t == typeof(Transform)) return go.transform;
            return go.AddComponent(t);
        }

        /// <summary>The atlas a host hands in: "Atlas/UI" holding one named texture per item.</summary>
        public static AtlasMgr Atlas(params string[] items)
        {
            // Each item is constructed with its index in the list (0, 1, 2 …) under "Atlas/UI",
            // with a 2x2 texture named after the item.
            AtlasMgr atlas = Add<AtlasMgr>("AtlasMgr");
            var ui = new AtlasInfo { Name = "Atlas/UI", Items = new List<AtlasItem>() };
            foreach (string item in items)
                ui.Items.Add(new AtlasItem(ui.Items.Count, 0, ui.Name, item) { STexture = new Texture2D(2, 2) { name = item } });
            // Assigning MyAtlas replaces whatever list AtlasMgr held; callers may append further
            // atlases afterwards, as the play-screen test does.
            atlas.MyAtlas = new List<AtlasInfo> { ui };
            return atlas;
        }

        /// <summary>Every UI texture name the HUD, windows and options ask the atlas for.</summary>
        public static readonly string[] UiTextures = BuildUiTextures();

        /// <summary>
        /// Ten fixed names plus digits 0 to 9 for each of three types ("0_1" to "9_3"), 40 names in
        /// all.
        /// </summary>
        static string[] BuildUiTextures()
        {
            var names = new List<string> { "collect_icon", "kill_them_all", "clock_icon", "mission_icon", "bronze", "silver", "gold",
                "switch1", "switch2", "black_transparent" };
            for (int type = 1; type <= 3; type++)
                for (int d = 0; d <= 9; d++) names.Add(d + "_" + type);
            return names.ToArray();
        }

        /// <summary>
        /// What survives from the loading and home scenes: saved data and game data (GameState), the atlas, sound,
        /// tags, effects, language, tutorials and the options panel.
        /// </summary>
        public static void Persistent()
        {
            Add<GameState>("GameState");
            Atlas(UiTextures);
            Add<SoundController>("SoundController");
            Add<TagHandle>("TagHandle");
            Add<ParticleHandler>("ParticleHandler");
            Add<LanguageController>("LanguageController");
            Add<AboutUsHandler>("AboutUsHandler").Content = Go("Content").transform;
            // The tutorial and options objects stay inactive while Wire fills their fields, so
            // Awake and OnEnable run only on activation with the fields already linked; BG gets
            // its texture and tween before that.
            var tutorial = Go("TutorialHandle");
            tutorial.SetActive(false);
            GameObject bg = Wire(tutorial.AddComponent<TutorialHandle>()).BG;
            bg.AddComponent<UITexture>();
            bg.AddComponent<TweenAlpha>();
            tutorial.SetActive(true);
            var options = Go("OptionsHandler");
            options.SetActive(false);
            Wire(options.AddComponent<OptionsHandler>());
            options.SetActive(true);
        }

        /// <summary>A health-bar prefab (HPProgress with its label and fill).</summary>
        public static GameObject HealthBar()
        {
            // The bar is a prefab from EngineHost, and Wire gives HPProgress a child for each
            // linkable field.
            GameObject bar = EngineHost.Prefab("HealthBar");
            Wire(bar.AddComponent<HPProgress>());
            return bar;
        }

        /// <summary>A shot prefab with the given bullet controller, a rigidbody and a trigger collider.</summary>
        public static GameObject Shot<T>(string name) where T : BulletController
        {
            // The collider is a trigger, and the controller type comes from the type argument.
            GameObject shot = EngineHost.Prefab(name);
            shot.AddComponent<Rigidbody>();
            shot.AddComponent<SphereCollider>().isTrigger = true;
            shot.AddComponent<T>();
            return shot;
        }

        /// <summary>A tank model prefab as GamePlay.LoadTankModel expects: Gun (with Point) and Body.</summary>
        static GameObject TankModel()
        {
            // Point is a child of Gun, and Body sits beside Gun under the model.
            GameObject model = EngineHost.Prefab("TankModel");
            Go("Point", Go("Gun", model.transform).transform);
            Go("Body", model.transform);
            return model;
        }

        /// <summary>
        /// Loads level (area, level) as the game does: the loader scene's SceneDataLoader reads the level's map from the
        /// unpacked files the host hands in (one tile), then loads the level scene additively. The level scene holds
        /// the HUD, the windows, the player and GamePlay (or <paramref name="gamePlayType"/>). Returns once play has
        /// started (GamePlay.Start ran). <paramref name="setup"/> runs inside the level scene's build.
        /// </summary>
        public static GamePlay Level(int area = 0, int level = 0, QUEST quest = QUEST.KILL, int maxQ = 10,
            Type gamePlayType = null, Action setup = null)
        {
            // The static current area and level are set before either scene loads.
            GameState.currArea = area;
            GameState.currLevel = level;
            string levelName = "Level_" + area + "_" + level;
            // A one-tile map is added under path "Map" so getByte finds it as
            // "Map/Level_a_l.json".
            AtlasMgr.ListByteDecompress.Add(new DATAIMPORT
            {
                path = "Map", filename = levelName + ".json",
                ListBytes = System.Text.Encoding.UTF8.GetBytes(
                    "{\"LoadMesh\":[[0,1,2]],\"LoadTileTools\":[[[1,0,2],[0,90,0],0,\"1_1\",8]]}")
            });
            GameObject tileTool = EngineHost.Prefab("TileToolModel");
            // A 3-vertex mesh matching the single triangle 0, 1, 2.
            tileTool.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new Vector3[3], triangles = new[] { 0, 1, 2 } };
            tileTool.AddComponent<MeshRenderer>();
            EngineHost.AddResource("Prefabs/TileToolModel", tileTool);

            EngineHost.AddScene("2.Play", () =>
            {
                var loader = Go("LoadObject");
                // The loader's empty inspector fields are wired when the loader scene is built.
                Wire(loader.AddComponent<SceneDataLoader>());
            });
            // The level scene is built only when it is loaded; gamePlayType defaults to GamePlay.
            EngineHost.AddScene(levelName, () => BuildLevel(quest, maxQ, gamePlayType ?? typeof(GamePlay), setup));
            // The additive load leaves the objects already in the world in place.
            SceneManager.LoadScene("2.Play", LoadSceneMode.Additive);
            // Steps at most 20 frames and stops as soon as an instance exists and Started is true;
            // the assertion afterwards requires only an instance.
            for (int i = 0; i < 20 && (GamePlay.Instance == null || !Started(GamePlay.Instance)); i++) EngineHost.Step();
            Assert.NotNull(GamePlay.Instance);
            return GamePlay.Instance;
        }

        /// <summary>
        /// A non-empty mission label is taken as the sign that GamePlay.Start has run.
        /// </summary>
        static bool Started(GamePlay play) => play.lbl_Mission != null && play.lbl_Mission.text != "";

        static void BuildLevel(QUEST quest, int maxQ, Type gamePlayType, Action setup)
        {
            Go("Clone");
            Go("Game World").AddComponent<Apex.WorldGeometry.GridComponent>();
            Go("Camera 3D").AddComponent<Camera>();
            Go("CameraUI").AddComponent<Camera>();
            var uiRoot = Go("UI Root");
            Go("Anchor", uiRoot.transform);
            Go("HpBar", uiRoot.transform);

            var black = Go("BlackTransparent");
            black.AddComponent<UITexture>();
            black.AddComponent<TweenAlpha>();
            black.AddComponent<Animator>();
            Go("Ready", black.transform);
            Go("Go", black.transform);

            Add<UIButton>("btn_Pause");
            // Each of the four bullet buttons gets its own texture and a Glow child, plus a
            // separate label named with lbl_ in place of btn_.
            foreach (string b in new[] { "btn_NormalBullet", "btn_3RayBullet", "btn_ArtilleryBullet", "btn_RocketBullet" })
            {
                var button = Add<UIButton>(b);
                button.gameObject.AddComponent<UITexture>();
                Go("Glow", button);
                Add<UILabel>(b.Replace("btn_", "lbl_"));
            }
            Add<UILabel>("1.lbl_Coin");
            var winInfo = Go("3.WinInfo");
            // Six info labels, Info0 to Info5, under 3.WinInfo.
            for (int i = 0; i < 6; i++) Add<UILabel>("Info" + i, winInfo.transform);
            Go("NavigationJoystick");
            Go("MoveJoystick");
            var time = Go("3.Time");
            foreach (string d in new[] { "0", "1", "2", "3" }) Add<UITexture>(d, time.transform);
            Go("TimeSec", time.transform);
            var score = Go("1.Score");
            foreach (string d in new[] { "0", "1", "2", "3", "4" }) Add<UITexture>(d, score.transform);
            var questHud = Go("2.Quest");
            foreach (string d in new[] { "1.Icon", "0", "1", "2", "3", "." }) Add<UITexture>(d, questHud.transform);
            // Window moves go from y = 10, the height where Window places every window, down to
            // the origin.
            Go("WindowMoveTo").transform.position = new Vector3(0, 0, 0);
            Go("WindowMoveFrom").transform.position = new Vector3(0, 10, 0);

            Window("PauseWindow", "1.btn_Resume", "2.btn_Replay", "3.btn_Options", "4.btn_Home");
            // GameObject.Find fetches the pause window built just above, to parent its mission
            // label.
            Add<UILabel>("2.lbl_Info", Go("3.Mission", GameObject.Find("PauseWindow").transform).transform);
            Window("LoseWindow", "1.btn_Replay", "2.btn_Home");
            Go("ReSpawn");
            Add<UIButton>("3.btn_SaveMe");
            Window("WinWindow", "1.btn_Replay", "2.btn_Home", "3.btn_Next", "4.btn_ShareFB");
            Add<UITexture>("1.Medal", Go("1.Title", GameObject.Find("WinWindow").transform).transform);
            Go("1.BG_Black");
            var package = Go("5.PackageUse");
            // The package-use items start inactive.
            foreach (string p in new[] { "0.DMGBooter", "1.HealthBooter", "2.SheildPack" }) Go(p, package.transform).SetActive(false);

            // AddComponent takes a Type so that a subclass of GamePlay can be used; the cast
            // requires one.
            var play = (GamePlay)Go("GamePlay").AddComponent(gamePlayType);
            play.quest = quest;
            play.maxQ = maxQ;
            play.EnemyList = new List<EnemyController>();
            // Five separate tank model prefabs, each with Gun, Point and Body.
            play.Tank_Model = new[] { TankModel(), TankModel(), TankModel(), TankModel(), TankModel() };
            play.ShieldPrejab = EngineHost.Prefab("Shield");
            play.ShieldPrejab.AddComponent<Item>().type = ITEMTYPE.SHIELD;
            play.ShieldPrejab.AddComponent<ItemController>();

            var player = Go("Player", tag: "Player");
            player.AddComponent<AnimationController>();
            player.AddComponent<BoxCollider>();
            var pc = player.AddComponent<PlayerController>();
            pc.ShootPoint = Go("ShootPoint", player.transform).transform;
            pc.Model = Go("Model", player.transform).transform;
            foreach (string p in new[] { "Ray3Point1", "Ray3Point2", "Ray3Point3" })
                typeof(TankController).GetField(p).SetValue(pc, Go(p, pc.ShootPoint).transform);
            pc.PbfHealthBar = HealthBar();
            pc.PbfNormalBullet = Shot<NormalBulletController>("NormalShot");
            pc.PbfReboundBullet = Shot<NormalBulletController>("ReboundShot");
            pc.PbfRocketBullet = Shot<NormalBulletController>("RocketShot");
            pc.PbfArtilleryBullet = Shot<ArtilleryBulletController>("ArtilleryShot");
            // setup runs last, once every object exists, and still within the level scene's build.
            setup?.Invoke();
        }

        static void Window(string name, params string[] buttons)
        {
            // Every window starts at y = 10 and holds its buttons under a "2.Button" row.
            var window = Go(name);
            window.transform.position = new Vector3(0, 10, 0);
            var row = Go("2.Button", window.transform);
            foreach (string b in buttons) Add<UIButton>(b, row.transform);
        }
    }
}
