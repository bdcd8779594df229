// Unity's part: loads the scene, runs the first frame and prints what shows; then each line read from
// standard input names an object to click: it clicks, runs two simulated seconds and prints what changed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The scene must exist before the first frame runs, since the controllers look up the objects it
// creates.
Scene.Build();
PlayerLoop.Frame();
// Only root objects start a walk. print recurses into the children, so each active object is
// printed once, indented under its parent.
foreach (GameObject root in UnityEngine.Object.FindObjectsOfType<GameObject>())
  if (root.transform.parent == null)
    print(root.transform, 0);
// This is the baseline for the diffs: after each click, only objects whose state string differs
// from it are printed.
Dictionary<GameObject, string> shown = snapshot();
string line;
while ((line = Console.ReadLine()) != null)
{
  // Blank lines are skipped without clicking or advancing time.
  if (line.Trim().Length == 0)
    continue;
  Console.WriteLine("> click " + line.Trim());
  if (!PlayerLoop.Click(line.Trim()))
    Console.WriteLine("  nothing to click");
  PlayerLoop.Run(2);
  Dictionary<GameObject, string> now = snapshot();
  foreach (KeyValuePair<GameObject, string> state in now)
    if (!shown.TryGetValue(state.Key, out string before) || before != state.Value)
      Console.WriteLine("  " + state.Key.name + ": " + state.Value);
  // An object that is in the old snapshot but absent from the new one is reported as destroyed.
  foreach (GameObject gone in shown.Keys)
    if (!now.ContainsKey(gone))
      Console.WriteLine("  " + gone.name + ": destroyed");
  // The new snapshot becomes the baseline, so each command reports only its own changes.
  shown = now;
}

static void print(Transform transform, int depth)
{
  // An inactive object is skipped together with its whole subtree.
  if (!transform.gameObject.activeSelf)
    return;
  Console.WriteLine(new string(' ', depth * 2) + transform.name + describe(transform.gameObject));
  for (int i = 0; i < transform.childCount; i++)
    print(transform.GetChild(i), depth + 1);
}

// Builds the suffix shared by the tree print and the snapshots: the quoted Text, the sprite name,
// and the colour only when its string form differs from white's. For example, a pure green Image
// adds colour plus its RGBA string.
static string describe(GameObject gameObject)
{
  string text = gameObject.GetComponent<Text>() != null ? " \"" + gameObject.GetComponent<Text>().text + "\"" : "";
  Image image = gameObject.GetComponent<Image>();
  if (image != null && image.sprite != null)
    text += " sprite " + image.sprite.name;
  if (image != null && image.color.ToString() != Color.white.ToString())
    text += " colour " + image.color;
  return text;
}

static Dictionary<GameObject, string> snapshot()
{
  // A state reads like shown in game_menu followed by describe's suffix. Roots use scene as the
  // parent name, and because activeSelf is checked, a child of a hidden parent still reads shown.
  Dictionary<GameObject, string> states = new Dictionary<GameObject, string>();
  foreach (GameObject gameObject in UnityEngine.Object.FindObjectsOfType<GameObject>())
    states[gameObject] = (gameObject.activeSelf ? "shown" : "hidden") + " in " +
      (gameObject.transform.parent?.name ?? "scene") + describe(gameObject);
  return states;
}
