/*
 * Checks what startup does in GameState, ClientConfig, Config, the loading scene and AtlasMgr,
 * each test inside its own temporary persistentDataPath (Dir). On first launch GameState writes
 * default PlayerPrefs, copies the JSON game data into Dir and parses it into ListDataLevel and
 * ListModel. A later launch must keep saved values instead of writing defaults again.
 * ClientConfig.conf is created or read from Dir. The loading scene ties these together before the
 * packed data import, which stops with a logged error when that data cannot be read.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartupTests : GameTest
    {
        // First launch writes the defaults (wiping a stale save), a second launch keeps the saved data.
        [Fact]
        public void FirstLaunchWritesDefaultsAndSecondLaunchKeepsSavedData()
        {
            // A stale coin value saved before the first launch, which GameState must reset to 0.
            PlayerPrefs.SetInt("coin", 99);
            PlayerPrefs.Save();
            GameCenter.Instance.Reports.Clear();
            Scenes.Add<GameState>("GameState");

            Assert.Equal(0, PlayerPrefs.GetInt("coin", -1));
            // The default record for area 3, level 8, the last of the 4 × 9 keys checked next.
            Assert.Equal("3,00:00,0,0", PlayerPrefs.GetString("3-8"));
            for (int area = 0; area < 4; area++)
                for (int level = 0; level < 9; level++) Assert.True(PlayerPrefs.HasKey(area + "-" + level));
            Assert.Equal(0, PlayerPrefs.GetInt("is_Tut_QuestCollect", -1));
            Assert.Equal((1, 1f, 1f, 1), (PlayerPrefs.GetInt("isSound"), PlayerPrefs.GetFloat("volumeBGM"),
                PlayerPrefs.GetFloat("volumeSFX"), PlayerPrefs.GetInt("isCreate")));
            Assert.Equal(1, GameState.DataSetting.isSound);
            // The first launch sends exactly one report, the achievement reset.
            Assert.Equal(new[] { "reset achievements" }, GameCenter.Instance.Reports);

            // The coin value is changed after the first launch, so the second GameState must read
            // 250 rather than write defaults again.
            PlayerPrefs.SetInt("coin", 250);
            PlayerPrefs.Save();
            EngineHost.Reset(Dir);
            Scenes.Add<GameState>("GameState");

            Assert.Equal(250, GameState.DataPlayer.coin);
            // There is still one report, so the second launch did not reset achievements again.
            Assert.Single(GameCenter.Instance.Reports);
            NoErrors();
        }

        // The JSON files are copied and parsed, on a device whose decimal separator is a comma too.
        [Fact]
        public void GameDataIsCopiedAndParsed()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE uses a comma as its decimal separator, so parsing that followed the current
            // culture would misread values such as rps 0.6.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try { Scenes.Add<GameState>("GameState"); }
            finally { CultureInfo.CurrentCulture = culture; }

            // The copies in Dir must match the streaming-assets sources byte for byte as text.
            foreach (string file in new[] { "datalevel.json", "datamodel.json" })
                Assert.Equal(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, file)), File.ReadAllText(Path.Combine(Dir, file)));
            var levels = GameState.ListDataLevel.ListLevel;
            Assert.Equal(36, levels.Count);
            Assert.Equal(31, levels["1-2"].dataTank.ListTank["Enemy"].idList["Boss"]);
            Assert.Equal(2, levels["3-8"].ListTrap["Trap"].idList["Thorn"]);
            // The player tank id comes from level 0-0's data and is used as the key into
            // ListModelTank.
            ModelTank scout = GameState.ListModel.ListModelTank[levels["0-0"].dataTank.ListTank["Player"].idList["Player0"]];
            Assert.Equal(("Scout", 120), (scout.name, scout.hp));
            ModelBullet bullet = scout.Listbullet[BULLETTYPE.NORMAL];
            // These values parse the same under the comma-decimal culture set above.
            Assert.Equal((10, 15, 0.6f), (bullet.minDMG, bullet.maxDMG, bullet.rps));
            Assert.Equal("Fire", GameState.ListModel.ListModelTrap[1].name);
            NoErrors();
        }

        // A copy already in persistentDataPath is kept.
        [Fact]
        public void GameDataCopyAlreadyInPersistentDataIsKept()
        {
            // A hand-written model file with no tanks and one trap, every value written as a
            // string.
            string model = "{\"Tank\":[],\"Trap\":[{\"id\":\"7\",\"name\":\"Spike\",\"minDMG\":\"1\",\"maxDMG\":\"2\",\"rps\":\"1\"}]}";
            File.WriteAllText(Path.Combine(Dir, "datamodel.json"), model);
            Scenes.Add<GameState>("GameState");

            // The file is left as it was, and its content rather than the streaming-assets copy is
            // what gets parsed.
            Assert.Equal(model, File.ReadAllText(Path.Combine(Dir, "datamodel.json")));
            Assert.Equal("Spike", Assert.Single(GameState.ListModel.ListModelTrap).Value.name);
            Assert.Empty(GameState.ListModel.ListModelTank);
        }

        // A missing ClientConfig.conf is written with zeros and read back.
        [Fact]
        public void MissingClientConfigIsWrittenWithZerosAndReadBack()
        {
            // Nonzero values are set first, so the zeros asserted below must come from the newly
            // written file.
            ClientConfig.IsDownloaded = ClientConfig.Version = 5;
            ClientConfig.LoadConfig();

            // Keys and values are separated by tabs and "=", and UpdateLink is written with an
            // empty value.
            Assert.Equal("Client.IsDownloaded\t=\t\t0\nClient.Version\t\t=\t\t0\nClient.UpdateLink\t=\t\t\n",
                File.ReadAllText(Path.Combine(Dir, "ClientConfig.conf")));
            Assert.Equal((0, 0), (ClientConfig.IsDownloaded, ClientConfig.Version));
        }

        // An existing file is read as is; prefix match, last match wins, empty value gives the default,
        // bool 0/1, hex.
        [Fact]
        public void ConfigReadRules()
        {
            string file = Path.Combine(Dir, "ClientConfig.conf");
            // Both Client.Version and Client.VersionCode start with "Client.Version"; the later
            // line wins, so Version reads 8 with its quotes removed, and Link holds only spaces.
            string text = "Client.IsDownloaded = 1\nClient.Version = 3\nClient.VersionCode = \"8\"\nLink =  \nSound = 0\nMusic = 1\nColor = ff\n";
            File.WriteAllText(file, text);
            ClientConfig.LoadConfig();

            Assert.Equal((1, 8), (ClientConfig.IsDownloaded, ClientConfig.Version));
            // Reading an existing file does not rewrite it.
            Assert.Equal(text, File.ReadAllText(file));
            var config = new Config(file);
            Assert.Equal("none", config.Read("Link", "none"));
            Assert.False(config.Read("Sound", true));
            Assert.True(config.Read("Music", false));
            // The third argument reads the value as hexadecimal: ff gives 255.
            Assert.Equal(255, config.Read("Color", 0, true));

            // A key that no line sets reads as its default.
            File.WriteAllText(file, "Client.IsDownloaded = 1\n");
            ClientConfig.LoadConfig();
            // No line sets Client.Version any more, so it falls back to 0.
            Assert.Equal((1, 0), (ClientConfig.IsDownloaded, ClientConfig.Version));
        }

        // The loading scene shows the localized status and 0%, then the import stops where the packed data is
        // absent, or where its index would need MaHoa.Decrypt (left undecoded).
        [Theory]
        [InlineData(false, "DirectoryNotFoundException")]
        [InlineData(true, "MaHoa.Decrypt")]
        public void LoadingScreenStopsWherePackedDataCannotBeRead(bool packed, string error)
        {
            // Without packed data the import fails on the missing directory; with the two files in
            // place it gets as far as MaHoa.Decrypt.
            if (packed)
            {
                string data = Directory.CreateDirectory(Path.Combine(Dir, "EncryptionData", "Data")).FullName;
                File.WriteAllBytes(Path.Combine(data, "data.bin"), new byte[16]);
                File.WriteAllText(Path.Combine(data, "data.json"), "packed index");
            }
            Scenes.Add<GameState>("GameState");
            Scenes.Add<ClientConfig>("ClientConfig");
            Scenes.Add<AtlasMgr>("AtlasMgr");
            Scenes.Add<SoundController>("SoundController");
            var loading = Scenes.Add<LoadingHandler>("LoadingHandler");
            loading.lbl_Status = Scenes.Add<UILabel>("lbl_Status");
            var update = Scenes.Add<UpdateMgr>("UpdateMgr");
            update.lbl_Percent = Scenes.Add<UILabel>("lbl_Percent");
            update.ProgressFill = Scenes.Add<UITexture>("ProgressFill");
            // Two seconds of frames let the loading scene start and reach the import.
            Frames(2f);

            Assert.True(File.Exists(Path.Combine(Dir, "ClientConfig.conf")));
            Assert.Equal("Loading resources...", loading.lbl_Status.text);
            Assert.Equal(("0%", 0f), (update.lbl_Percent.text, update.ProgressFill.fillAmount));
            // Exactly one error is logged, and it contains the text given for this case.
            Assert.Contains(error, Assert.Single(EngineHost.Errors));
            // The failed import leaves the atlas unloaded and nothing unpacked.
            Assert.False(AtlasMgr.Instance.AtlatLoaded);
            Assert.Empty(AtlasMgr.ListByteDecompress);
        }

        // Atlas hit and miss; packed-file lookup by "path/filename", a root entry and an unknown name.
        [Fact]
        public void AtlasAndPackedFileLookup()
        {
            AtlasMgr atlas = Scenes.Atlas("gold", "silver");
            Assert.Equal("silver", atlas.Load("UI", "silver").name);
            // An unknown item and a known item under the wrong atlas name both return the 2x2
            // unnamed placeholder.
            foreach (Texture2D miss in new[] { atlas.Load("UI", "platinum"), atlas.Load("Shop", "gold") })
                Assert.Equal((2, 2, ""), (miss.width, miss.height, miss.name));

            byte[] map = { 1, 2, 3 }, index = { 9 };
            AtlasMgr.ListByteDecompress.Add(new DATAIMPORT { path = "Map", filename = "Level_0_0.json", ListBytes = map });
            AtlasMgr.ListByteDecompress.Add(new DATAIMPORT { path = "", filename = "index.json", ListBytes = index });
            // Entries are found by path and filename joined with "/"; a root entry has an empty
            // path and is matched by its filename alone.
            Assert.Same(map, AtlasMgr.getByte("Map/Level_0_0.json"));
            Assert.Same(index, AtlasMgr.getByte("index.json"));
            // A bare filename does not match an entry that has a path, and an unknown name returns
            // an empty array rather than null.
            Assert.Empty(AtlasMgr.getByte("Level_0_0.json"));
            Assert.Empty(AtlasMgr.getByte("Map/Level_9_9.json"));
        }
    }
}
