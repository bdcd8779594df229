/*
 * Clears the save and the store's paid flag and owned products, rebuilds the scene on a reset
 * player loop and runs its first frame, then finds objects by name, including hidden ones. Fresh
 * and Start are separate, so a test can seed prefs between them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Builds the example's scene and drives the engine stand-in's player loop, as a player would.
public static class Game
{
  public static GameObject main;

  public static void Fresh()
  {
    PlayerPrefs.DeleteAll();
    AppStore.paid = false;
    AppStore.owned.Clear();
  }

  /// <summary>
  /// Prefs and owned products survive this call, so a second Start acts as a restart of the app on
  /// the same save.
  /// </summary>
  public static void Start()
  {
    PlayerLoop.Reset();
    main = Scene.Build();
    PlayerLoop.Frame();
  }

  public static void SetMissionsDone(int last)
  {
    for (int i = 1; i <= last; i++)
      PlayerPrefs.SetString("mission" + i, "{\"completed\":true,\"value\":1,\"tempvalue\":-1}");
  }

  public static void Click(string name)
  {
    Assert.True(PlayerLoop.Click(name), "nothing to click: " + name);
    // Then runs five frames of 0.1 seconds, so Updates and coroutines react to the click.
    PlayerLoop.Run(0.5f);
  }

  public static GameObject Find(string name)
  {
    return Object.FindObjectsOfType<GameObject>().First(o => o.name == name);
  }

  public static string TextOf(string name)
  {
    return Find(name).GetComponent<Text>().text;
  }

  public static string SpriteOf(string name)
  {
    return Find(name).GetComponent<Image>().sprite.name;
  }

  public static string ParentOf(string name)
  {
    return Find(name).transform.parent.name;
  }
}
