/*
 * Holds the game's English strings. Static phrase lists are meant to be indexed by langNum, and
 * methods build fresh lists of mission names, mission captions and tutorial lines. Each phrase
 * list holds one entry, so index 0 is the only one that selects anything.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageController : MonoBehaviour
{
  public static int langNum = 0;
  public static List<string> buyS = new List<string> { "Buy for " };
  public static List<string> sellS = new List<string> { "Sell for " };
  public static List<string> noBuyS = new List<string> { "The train is full: 10 wagons at most." };
  public static List<string> noSellS = new List<string> { "This wagon came with the train and cannot be sold." };
  public static List<string> curMissionsS = new List<string> { "Mission" };
  public static List<string> missionsS = new List<string> { "Missions" };
  public static List<string> missionCompletedS = new List<string> { " completed!" };

  /// <summary>
  /// Returns twenty names in mission order, matched by position to the twenty limits set in
  /// Scene.Build. A new list is built on each call.
  /// </summary>
  public List<string> createMissions()
  {
    return new List<string>
    {
      "Arrive at stations",
      "Drive the kilometres",
      "Carry passengers",
      "Buy an upgrade for your train",
      "Sound the horn",
      "Finish a trip",
      "Stop at the stations",
      "Keep driving",
      "Save up money",
      "Finish a trip on time",
      "Keep driving",
      "Arrive at more stations",
      "Save up more money",
      "Set up an engine and a brake of level 2 or more with stop 2",
      "Finish a long trip",
      "Carry more passengers",
      "Save up a fortune",
      "Drive more kilometres",
      "Arrive at every station",
      "Become a millionaire"
    };
  }

  /// <summary>
  /// Yields Mission 1 through Mission 20, one caption per mission.
  /// </summary>
  public List<string> createMissionNum()
  {
    List<string> missionNum = new List<string>();
    for (int i = 1; i <= 20; i++)
    {
      missionNum.Add("Mission " + i);
    }
    return missionNum;
  }

  /// <summary>
  /// Returns nine tutorial lines, in step order.
  /// </summary>
  public List<string> createTutorial()
  {
    return new List<string>
    {
      "Press play to start your trip",
      "The display shows your speed, money and passengers",
      "Open the doors at the station",
      "Sound the horn",
      "Move the slider to set the speed",
      "Stop the train at the station",
      "Brake in time",
      "Watch the passengers",
      "Set up your train here"
    };
  }
}
