/*
 * Checks the mission flow: finishing a mission through a purchase, how each mission counts
 * progress, the mission list's marks, and the one-time move from old save keys. Each test seeds
 * prefs before Start, because the scene reads them while it is built.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The shared collection keeps xUnit from running these classes in parallel. Parallel runs would
/// break, since the scene, clock and prefs are static and shared.
/// </summary>
[Collection("engine")]
public class MissionTests
{
  private static MissionController missions { get { return Game.main.GetComponent<MissionController>(); } }

  private static bool trainMotion { get { return Game.main.GetComponent<MainController>().trainMotion; } }

  [Fact]
  public void CompletedMissionShowsItsScreenThenTheNextThenStartsTheTrain()
  {
    Game.Fresh();
    Game.SetMissionsDone(3);
    PlayerPrefs.SetInt("allmoney", 100000);
    Game.Start();
    Game.Click("engine3");
    // The direct click runs no frame, so the end sound's isPlaying, which only lasts until the
    // next Frame, can still be checked.
    Assert.True(PlayerLoop.Click("yes"));
    Assert.True(Game.Find("end_sound").GetComponent<AudioSource>().isPlaying);
    Assert.True(Game.Find("mission_complete").activeSelf);
    Assert.Equal("Mission 4 completed!", Game.TextOf("missionnum"));
    Assert.False(trainMotion);
    Game.Click("mission_complete");
    Assert.True(Game.Find("mission_next").activeSelf);
    Assert.Equal("Mission 5\nSound the horn", Game.TextOf("missionnext"));
    Game.Click("mission_next");
    Assert.False(Game.Find("mission_next").activeSelf);
    Assert.True(trainMotion);
  }

  /// <summary>
  /// Mission 2 is ignored while mission 1 is current. Mission 1 adds values: 3 + 3 reaches 5.
  /// Mission 2 counts from the saved countkm, so 120 − 100 = 20 of 50. Mission 9 takes the latest
  /// value: two calls of 60000 give 60000, not 120000.
  /// </summary>
  [Fact]
  public void MissionsMoveOnlyWhenCurrentAndByTheirOwnRule()
  {
    Game.Fresh();
    PlayerPrefs.SetInt("countkm", 100);
    Game.Start();
    missions.startMission(2, 500);
    Assert.Equal("Mission 1: 0/5", Game.TextOf("mission_text_current"));
    missions.startMission(1, 3);
    missions.startMission(1, 3);
    Assert.Equal("Mission 1 completed!", Game.TextOf("missionnum"));
    Game.Click("mission_complete");

    missions.startMission(2, 120);
    Assert.Equal("Mission 2: 20/50", Game.TextOf("mission_text_current"));
    missions.startMission(2, 150);
    Assert.Equal("Mission 2 completed!", Game.TextOf("missionnum"));

    // checkMission is called after the save is changed, so the seeded missions 1 to 8 take effect.
    Game.SetMissionsDone(8);
    missions.checkMission();
    missions.startMission(9, 60000);
    missions.startMission(9, 60000);
    Assert.Equal("Mission 9: 60000/100000", Game.TextOf("mission_text_current"));
    missions.startMission(9, 100000);
    Assert.Equal("Mission 9 completed!", Game.TextOf("missionnum"));
  }

  [Fact]
  public void MissionListMarksMissionsAndShowsTheCurrentOne()
  {
    Game.Fresh();
    Game.SetMissionsDone(2);
    Game.Start();
    Assert.Equal("mission_done", Game.SpriteOf("mission2"));
    Assert.Equal("mission_current", Game.SpriteOf("mission3"));
    Assert.Equal("mission_open", Game.SpriteOf("mission4"));
    Assert.Equal("Missions 2/20", Game.TextOf("mission_text"));
    Game.Click("mission_text");
    Assert.Equal("Mission 3\nCarry passengers.", Game.TextOf("box_text"));
    Assert.False(trainMotion);
    Game.Click("ok");
    Assert.True(trainMotion);
  }

  /// <summary>
  /// Old keys mission1, 3, 4, 8, 10 and 11 give six done missions, shown under new numbers such as
  /// 2, 8, 12 and 18. Old progress carries over, so mission3countkm becomes mission 2's tempvalue
  /// of 7, and mission2pass 20 plus 5 gives 25/30.
  /// </summary>
  [Fact]
  public void OldSaveBecomesTheNewMissionsOnce()
  {
    Game.Fresh();
    PlayerPrefs.SetInt("mission1station", 5);
    PlayerPrefs.SetInt("mission1", 1);
    PlayerPrefs.SetInt("mission2pass", 20);
    PlayerPrefs.SetInt("mission3km", 50);
    PlayerPrefs.SetInt("mission3countkm", 7);
    PlayerPrefs.SetInt("mission3", 1);
    PlayerPrefs.SetInt("mission4", 1);
    PlayerPrefs.SetInt("mission8st", 3);
    PlayerPrefs.SetInt("mission8", 1);
    PlayerPrefs.SetInt("mission10", 1);
    PlayerPrefs.SetInt("mission11km", 9);
    PlayerPrefs.SetInt("mission11", 1);
    Game.Start();
    Assert.Equal("mission_done", Game.SpriteOf("mission1"));
    Assert.Equal("mission_done", Game.SpriteOf("mission2"));
    Assert.Equal("mission_done", Game.SpriteOf("mission8"));
    Assert.Equal("mission_done", Game.SpriteOf("mission12"));
    Assert.Equal("mission_done", Game.SpriteOf("mission18"));
    Assert.Equal("Missions 6/20", Game.TextOf("mission_text"));
    Assert.Contains("\"tempvalue\":7", PlayerPrefs.GetString("mission2"));
    missions.startMission(3, 5);

    // The restart still shows 6/20, so the old keys are converted only once.
    Game.Start();
    Assert.Equal("Missions 6/20", Game.TextOf("mission_text"));
    Assert.Equal("Mission 3: 25/30", Game.TextOf("mission_text_current"));
  }
}
