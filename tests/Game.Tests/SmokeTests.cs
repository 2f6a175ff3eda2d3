using UnityEngine;
using Xunit;
namespace Game.Tests {
public class SmokeTests : GameTest {
  [Fact] public void LevelStarts() {
    Scenes.Persistent();
    EngineHost.Step();
    var play = Scenes.Level();
    Assert.Equal(0f, Time.timeScale);
    Frames(3.5f);
    Assert.Equal(1f, Time.timeScale);
    System.IO.File.WriteAllText("/tmp/smoke/log.txt", string.Join("\n", EngineHost.Log));
    NoErrors();
  }
}}
