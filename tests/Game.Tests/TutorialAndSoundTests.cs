/*
 * Drives the persistent TutorialHandle, the win window's share button and SoundController through
 * scripted frames. The tests check the tutorial's slide, pause and typed text, the share loading
 * window, and that music and effects follow saved volumes and the sound switch. Tutorial() places
 * the avatar's start and end points 10 units apart before one step, so slide positions can be
 * compared exactly. Press gives a handler its own UIButton, so it runs through the same click path
 * as the scene's buttons.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TutorialAndSoundTests : GameTest
    {
        static TutorialHandle Tutorial()
        {
            Scenes.Persistent();
            TutorialHandle tutorial = TutorialHandle.Instance;
            // The avatar starts at its from point, so the slide in ends exactly at the to point.
            tutorial.AvataMoveFrom.position = tutorial.Avata.transform.position = new Vector3(-5, 0, 0);
            tutorial.AvataMoveTo.position = new Vector3(5, 0, 0);
            EngineHost.Step();
            return tutorial;
        }

        [Fact]
        public void TutorialSlidesInFreezesTypesTheLocalizedTextAndTheCloseButtonUnfreezes()
        {
            TutorialHandle tutorial = Tutorial();
            Assert.Equal("black_transparent", tutorial.BG.GetComponent<UITexture>().mainTexture.name);
            // The language is set before the tutorial is shown, so the Japanese message is the one
            // typed.
            GameState.DataSetting.Language = LANGUAGE.JAPANESE;
            tutorial.ShowTutorial(TutorialHandle.TUTORIAL.ITEM_HEART);
            Assert.True(tutorial.TutorialWindow.activeSelf && tutorial.BG.activeSelf && tutorial.MessageWindow.activeSelf);
            // Time keeps running while the window slides in.
            Assert.Equal(1f, Time.timeScale);

            // After 0.6 s the avatar has arrived and time is stopped.
            Frames(0.6f);
            Assert.Equal(tutorial.AvataMoveTo.position, tutorial.Avata.transform.position);
            Assert.Equal(0f, Time.timeScale);
            const string text = "ハート：戦車のHPを回復する。";
            string typed = tutorial.MessageLabel.text;
            // The message is typed out a bit at a time: part way through, the label holds a
            // non-empty prefix of the full text.
            Assert.True(typed.Length > 0 && typed.Length < text.Length && text.StartsWith(typed), typed);
            Frames(1f);
            // One more second finishes the typing even with timeScale at 0.
            Assert.Equal(text, tutorial.MessageLabel.text);

            Press(tutorial.btn_CloseTutorial_Click);
            Assert.False(tutorial.BG.activeSelf || tutorial.MessageWindow.activeSelf);
            Frames(0.6f);
            // Closing hides the background and message at once; after 0.6 s the avatar is back and
            // time runs again.
            Assert.Equal(tutorial.AvataMoveFrom.position, tutorial.Avata.transform.position);
            Assert.False(tutorial.TutorialWindow.activeSelf);
            Assert.Equal(1f, Time.timeScale);
            NoErrors();
        }

        [Fact]
        public void ATutorialWithItsOwnBackgroundIgnoresTheCloseButtonAndHidesWithItsBackground()
        {
            TutorialHandle tutorial = Tutorial();
            GameObject background = Scenes.Go("AreaBackground");
            background.AddComponent<UITexture>();
            background.AddComponent<TweenAlpha>();
            background.SetActive(false);
            // The tutorial shows the given background in place of its own.
            tutorial.ShowTutorialWithBG(TutorialHandle.TUTORIAL.CHOOSE_AREA, background);
            Frames(0.6f);
            Assert.True(background.activeSelf);
            Assert.Equal(0f, Time.timeScale);

            Press(tutorial.btn_CloseTutorial_Click);
            Frames(0.6f);
            // The close button is ignored here: the avatar stays, and time stays stopped.
            Assert.Equal(tutorial.AvataMoveTo.position, tutorial.Avata.transform.position);
            Assert.Equal(0f, Time.timeScale);

            // Only hiding with the same background hides both and lets time run again.
            tutorial.HideTutorialWithBG(background);
            Frames(0.6f);
            Assert.False(background.activeSelf || tutorial.TutorialWindow.activeSelf);
            Assert.Equal(1f, Time.timeScale);
            NoErrors();
        }

        [Fact]
        public void TheWinWindowShareButtonShowsTheFacebookLoadingAndResult()
        {
            Scenes.Persistent();
            EngineHost.Step();
            GamePlay play = Scenes.Level();
            TutorialHandle tutorial = TutorialHandle.Instance;
            // Starting it inactive makes the click's effect visible.
            tutorial.ShareFBLoading.SetActive(false);

            Click(play.btn_ShareFB);
            Assert.True(tutorial.ShareFBLoading.activeSelf && tutorial.ShareFBLoading_Window.activeSelf);
            // The result label has text once the share is clicked.
            Assert.NotEmpty(tutorial.lbl_Result.text);
            Press(tutorial.btn_CloseShareFBLoading);
            Assert.False(tutorial.ShareFBLoading.activeSelf);
            NoErrors();
        }

        /// <summary>Presses a button whose onClick runs the handler, as the scene's buttons are set up.</summary>
        static void Press(EventDelegate.Callback handler)
        {
            var button = Scenes.Add<UIButton>("button");
            EventDelegate.Set(button.onClick, handler);
            Click(button);
        }

        /// <summary>
        /// Half-second clips are long enough to still be playing when the asserts run.
        /// </summary>
        static AudioClip Clip(string name) => new AudioClip { name = name, length = 0.5f };

        [Fact]
        public void SoundPlaysThemesAndEffectsAtTheSavedVolumesAndNothingWhileSwitchedOff()
        {
            // The saved settings are written before the persistent objects are made, so the sound
            // controller reads sound on, music 0.8 and effects 0.7.
            PlayerPrefs.SetInt("isCreate", 1);
            PlayerPrefs.SetInt("isSound", 1);
            PlayerPrefs.SetFloat("volumeBGM", 0.8f);
            PlayerPrefs.SetFloat("volumeSFX", 0.7f);
            Scenes.Persistent();
            SoundController sound = SoundController.Instance;
            sound.HomeTheme = Clip("home");
            sound.PlayTheme = Clip("play");
            for (int i = 0; i < 5; i++) sound.ListSFX[i] = Clip("sfx" + i);
            EngineHost.Step();
            AudioSource music = sound.GetComponent<AudioSource>();

            // Loading sound starts the home theme looping; building a level switches to the play
            // theme.
            sound.StartLoadSound();
            Assert.Same(sound.HomeTheme, music.clip);
            Assert.True(music.isPlaying && music.loop);
            Assert.Equal(0.8f, music.volume);
            Scenes.Level();
            Assert.Same(sound.PlayTheme, music.clip);
            Assert.True(music.isPlaying);

            // EXPLODE plays the second effect clip, from an object named "One shot audio" at the
            // given position, at the effects volume.
            sound.LoadSoundEffect(SFX_TYPE.EXPLODE, new Vector3(1, 2, 3));
            AudioSource effect = GameObject.Find("One shot audio").GetComponent<AudioSource>();
            Assert.Same(sound.ListSFX[1], effect.clip);
            Assert.Equal(0.7f, effect.volume);
            Assert.Equal(new Vector3(1, 2, 3), effect.transform.position);
            Assert.True(effect.isPlaying);
            // A new effects volume applies to the next effect.
            sound.SetSFXVolume(0.3f);
            sound.LoadSoundEffect(SFX_TYPE.SFX_SHOT, Vector3.zero);
            Assert.Equal(0.3f, Object.FindObjectsOfType<AudioSource>()[^1].volume);

            // The options sound switch turns sound off and stops the music.
            Press(OptionsHandler.Instance.btn_ChangeSound_Click);
            Assert.False(music.isPlaying);
            int sources = Object.FindObjectsOfType<AudioSource>().Length;
            sound.LoadSoundEffect(SFX_TYPE.FLAK, Vector3.zero);
            sound.LoadTheme();
            // While sound is off, neither an effect nor a theme adds an AudioSource or starts the
            // music.
            Assert.Equal(sources, Object.FindObjectsOfType<AudioSource>().Length);
            Assert.False(music.isPlaying);
            NoErrors();
        }
    }
}
