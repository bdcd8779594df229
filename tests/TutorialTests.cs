/*
 * Checks the tutorial: each step moves its target under the tutorial overlay and closes only on
 * that target. A finished step is saved and not shown again.
 */
using UnityEngine;
using Xunit;

[Collection("engine")]
public class TutorialTests
{
  /// <summary>
  /// play is clicked without frames, to see it moved back first at index 0, its shine clone gone
  /// and tutor1 saved. The overlay hides within 1.4 s and shows the next step 0.2 s later.
  /// </summary>
  [Fact]
  public void EachStepClosesOnItsTargetAndShowsTheNext()
  {
    Game.Fresh();
    PlayerPrefs.SetInt("allmoney", 700);
    Game.Start();
    Assert.Equal("tutorial", Game.ParentOf("play"));
    Assert.Equal("tutorial", Game.ParentOf("shine(Clone)"));
    Assert.Equal("Press play to start your trip", Game.TextOf("tutor_text"));

    Assert.True(PlayerLoop.Click("play"));
    Assert.Equal("start_screen", Game.ParentOf("play"));
    Assert.Equal(0, Game.Find("play").transform.GetSiblingIndex());
    Assert.Empty(System.Array.FindAll(Object.FindObjectsOfType<GameObject>(), o => o.name == "shine(Clone)"));
    Assert.Equal(1, PlayerPrefs.GetInt("tutor1"));
    PlayerLoop.Run(1.4f);
    Assert.False(Game.Find("tutorial").activeSelf);
    PlayerLoop.Run(0.2f);
    Assert.Equal("tutorial", Game.ParentOf("display_c"));
    Assert.Equal("tutorial", Game.ParentOf("display"));

    // Here the overlay itself is the target. In the doors step it is not, so clicking it fails.
    Game.Click("tutorial");
    Assert.Equal("cabin1", Game.ParentOf("display_c"));
    Assert.Equal("700", Game.TextOf("money"));
    PlayerLoop.Run(1.5f);
    Assert.Equal("tutorial", Game.ParentOf("doors"));
    Assert.False(PlayerLoop.Click("tutorial"));
    Game.Click("doors");
    Assert.Equal(1, PlayerPrefs.GetInt("tutor3"));
    PlayerLoop.Run(1.5f);
    Assert.Equal("tutorial", Game.ParentOf("beep"));
  }

  /// <summary>
  /// A saved tutor1 keeps the overlay hidden and play in its place.
  /// </summary>
  [Fact]
  public void AFinishedStepIsNotShownAgain()
  {
    Game.Fresh();
    PlayerPrefs.SetInt("tutor1", 1);
    Game.Start();
    Assert.False(Game.Find("tutorial").activeSelf);
    Assert.Equal("start_screen", Game.ParentOf("play"));
  }
}
