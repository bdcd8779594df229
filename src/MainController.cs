/*
 * Awake loads the train setup for slot choose from PlayerPrefs as JSON, falling back to the
 * matching startPrefs entry, and shows the saved money total. Start, which Unity runs after the
 * Awake calls, restores purchases and opens the first tutorial step. savePrefs writes currentPrefs
 * back under the same key. trainMotion is a flag that the stop and start methods flip.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainController : MonoBehaviour
{
  public Train.Prefs currentPrefs;
  public List<Train.Prefs> startPrefs = new List<Train.Prefs>();
  public static int choose = 1;
  public List<Train.Engine> allEngine = new List<Train.Engine>();
  public Train.WagonSprite wagonSprites;
  public Train.LockedSprite lockedSprites;
  public List<Sprite> engineSprites = new List<Sprite>();
  public List<Sprite> stopSprites = new List<Sprite>();
  public List<Sprite> brakeSprites = new List<Sprite>();
  public Text countWagons, countMoneyChoose;
  public Counter countMoney, countPassTrain;
  public static int countpasstrain;
  public float trainConst;
  public AudioSource setS, endS;
  public static AdMob adMob = new AdMob();
  public bool trainMotion = true;

  private void Awake()
  {
    // choose is 1-based: slot 1 reads the key prefs1 and, if that is empty, falls back to
    // startPrefs[0].
    string json = PlayerPrefs.GetString("prefs" + choose);
    if (json.Equals(string.Empty))
      json = JsonUtility.ToJson(startPrefs[choose - 1]);
    // The JSON round trip gives currentPrefs its own object, so later edits leave the default in
    // startPrefs unchanged.
    currentPrefs = JsonUtility.FromJson<Train.Prefs>(json);
    // A missing allmoney key reads as 0.
    countMoneyChoose.text = "$ " + PlayerPrefs.GetInt("allmoney");
    countMoney.number = PlayerPrefs.GetInt("allmoney");
  }

  private void Start()
  {
    GetComponent<Buyer>().RestoreTransactions();
    GetComponent<TutorialController>().showTutor(1, TutorialController.tutorText[0], "rootstart", "play");
  }

  public void savePrefs()
  {
    PlayerPrefs.SetString("prefs" + choose, JsonUtility.ToJson(currentPrefs));
  }

  public void stopTrainMotion()
  {
    trainMotion = false;
    Debug.Log("Train stopped");
  }

  public void startTrainMotion()
  {
    trainMotion = true;
    Debug.Log("Train started");
  }
}
