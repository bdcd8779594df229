// The game's scene, built in code as Unity would load it: the objects the scripts look up by name,
// the inspector values, and each button bound to its handler. The tests build the same scene.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
  /// <summary>
  /// Creates every object, wires the inspector fields and button handlers, and returns the
  /// controllers object. Call it once, before the first frame.
  /// </summary>
  public static GameObject Build()
  {
    // All controllers share one object because ScreenController and MainController reach each
    // other and Buyer through GetComponent on their own object.
    GameObject main = add(null, "controllers");
    main.AddComponent<LanguageController>();
    ScreenController screen = main.AddComponent<ScreenController>();
    TutorialController tutorial = main.AddComponent<TutorialController>();
    MainController controller = main.AddComponent<MainController>();
    MissionController missions = main.AddComponent<MissionController>();
    Buyer buyer = main.AddComponent<Buyer>();

    screen.startScreen = add(null, "start_screen");
    // The play button is bound only to closeTutor.
    button(screen.startScreen, "play", tutorial.closeTutor);

    screen.gameMenu = add(null, "game_menu");
    // The mission caption is both a button that opens the current mission and a Text.
    button(screen.gameMenu, "mission_text", missions.showMission).AddComponent<Text>();
    add(screen.gameMenu, "mission_text_current").AddComponent<Text>();
    add(screen.gameMenu, "display").AddComponent<Image>();
    // The money and passenger counters each get a Text plus a Counter, whose number MainController
    // sets.
    controller.countMoney = counter(screen.gameMenu, "money");
    controller.countPassTrain = counter(screen.gameMenu, "passengers");
    GameObject cabin = add(screen.gameMenu, "cabin1");
    add(cabin, "display_c").AddComponent<Image>();
    button(cabin, "doors", tutorial.closeTutor);
    button(cabin, "beep", tutorial.closeTutor);
    button(cabin, "speed_slider", tutorial.closeTutor).AddComponent<Slider>();
    add(cabin, "setprefs").AddComponent<Image>();

    screen.prefsMenu = add(null, "prefs_menu");
    foreach (string category in new[] { "category1", "category2", "category4" })
      add(screen.prefsMenu, category).AddComponent<Image>();
    // Creates twelve buy buttons, engine1 to brake4, each with a matching _check image, all routed
    // to the single buyElement handler.
    foreach (string element in new[] { "engine", "stop", "brake" })
      for (int i = 1; i <= 4; i++)
      {
        button(screen.prefsMenu, element + i, buyer.buyElement);
        add(screen.prefsMenu, element + i + "_check").AddComponent<Image>();
      }
    for (int i = 1; i <= 3; i++)
      button(screen.prefsMenu, "wagon" + i + "_buy", buyer.buyElement);
    add(screen.prefsMenu, "wagon_count").AddComponent<Text>();
    controller.countWagons = add(screen.prefsMenu, "wagons").AddComponent<Text>();
    controller.countMoneyChoose = add(screen.prefsMenu, "money_choose").AddComponent<Text>();
    screen.wagonLayoutScroll = add(screen.prefsMenu, "wagon_layout");
    screen.wagonLayoutScroll.AddComponent<ScrollRect>();
    // Ten sell slots, wagon1 to wagon10, sit in the scroll layout. Their names differ from
    // wagon1_buy to wagon3_buy, so an exact-name search under prefs_menu finds each one.
    for (int i = 1; i <= 10; i++)
      button(screen.wagonLayoutScroll, "wagon" + i, buyer.sellElement);

    screen.shopMenu = add(null, "shop_menu");
    // foreach gives each lambda its own sh, so noads0 calls buyShop(0) and money1000 calls
    // buyShop(1000).
    foreach (int sh in new[] { 0, 50, 250, 1000 })
      button(screen.shopMenu, (sh == 0 ? "noads" : "money") + sh, () => buyer.buyShop(sh));
    string[] unlocks = { "engine", "stop", "brake", "wagon" };
    for (int i = 0; i < unlocks.Length; i++)
    {
      // The loop index is copied because lambdas capturing i would all see its final value, 4.
      // With the copy, engine_price calls buyShop(1) and wagon_price calls buyShop(4).
      int sh = i + 1;
      button(screen.shopMenu, unlocks[i] + "_price", () => buyer.buyShop(sh));
      add(screen.shopMenu, unlocks[i] + "_open").AddComponent<Image>();
    }
    button(screen.shopMenu, "restore", buyer.RestoreTransactions);

    screen.missionMenu = add(null, "mission_menu");
    for (int i = 1; i <= 20; i++)
    {
      add(screen.missionMenu, "mission" + i).AddComponent<Image>();
      add(screen.missionMenu, "mission_num" + i).AddComponent<Text>();
    }
    // The two mission popups are buttons that hide themselves when clicked, and they start hidden.
    // Their text children are added before they are deactivated.
    screen.missionComplete = button(null, "mission_complete", missions.missionCompletedHide);
    add(screen.missionComplete, "missionnum").AddComponent<Text>();
    screen.missionComplete.SetActive(false);
    screen.missionNext = button(null, "mission_next", missions.missionNextHide);
    add(screen.missionNext, "missionnext").AddComponent<Text>();
    screen.missionNext.SetActive(false);

    // The tutorial overlay binds closeTutor, but its Button starts disabled and the overlay itself
    // starts hidden.
    screen.tutorialMenu = button(null, "tutorial", tutorial.closeTutor);
    screen.tutorialMenu.GetComponent<Button>().enabled = false;
    tutorial.tutorBack = add(screen.tutorialMenu, "tutor_back");
    tutorial.tutorBack.AddComponent<Image>();
    add(screen.tutorialMenu, "tutor_text").AddComponent<Text>();
    screen.tutorialMenu.SetActive(false);
    // shine is handed to TutorialController with its own sprite and starts hidden.
    tutorial.shine = add(null, "shine");
    tutorial.shine.AddComponent<Image>().sprite = sprite("shine");
    tutorial.shine.SetActive(false);

    screen.messageBox = add(null, "box");
    add(screen.messageBox, "box_text").AddComponent<Text>();
    // Only yes runs the pending action; no, ok and close all just close the box.
    button(screen.messageBox, "yes", screen.yesBox);
    foreach (string close in new[] { "no", "ok", "close" })
      button(screen.messageBox, close, screen.closeBox);
    screen.messageBox.SetActive(false);

    // The sound sources live on children of the controllers object.
    controller.setS = add(main, "set_sound").AddComponent<AudioSource>();
    controller.endS = add(main, "end_sound").AddComponent<AudioSource>();
    // This is the one default train, used by MainController.Awake for slot 1 when nothing is
    // saved: two reserve wagons, one coupe and level 1 parts.
    controller.startPrefs.Add(new Train.Prefs { wagonReserve = 2, wagonCoupe = 1, currentEngine = 1, currentStop = 1, currentBrake = 1 });
    for (int i = 1; i <= 4; i++)
    {
      // Speeds rise by 0.1 per level: level 1 gets 0.4, 0.7 and 1.1, and level 4 gets 0.7, 1.0 and
      // 1.4.
      controller.allEngine.Add(new Train.Engine { slowSpeed = 0.3f + 0.1f * i, middleSpeed = 0.6f + 0.1f * i, highSpeed = 1f + 0.1f * i });
      controller.engineSprites.Add(sprite("engine_icon" + i));
      controller.stopSprites.Add(sprite("stop_icon" + i));
      controller.brakeSprites.Add(sprite("brake_icon" + i));
    }
    controller.wagonSprites = new Train.WagonSprite { wagonReserve = sprite("wagon_reserve"), wagonCoupe = sprite("wagon_coupe"), wagonSV = sprite("wagon_sv") };
    controller.lockedSprites = new Train.LockedSprite
    {
      engineLocked = sprite("engine_locked"), engineOpen = sprite("engine_open"), stopLocked = sprite("stop_locked"), stopOpen = sprite("stop_open"),
      wagonLocked = sprite("wagon_locked"), wagonOpen = sprite("wagon_open"), brakeLocked = sprite("brake_locked"), brakeOpen = sprite("brake_open")
    };

    // Twenty limits, one per mission in the order of LanguageController.createMissions: 5 for the
    // first mission and 1000000 for the last.
    missions.missionLimits.AddRange(new[] { 5, 50, 30, 1, 10, 3, 10, 150, 100000, 1, 1, 15, 250000, 1, 1, 100, 500000, 200, 30, 1000000 });
    // Three icons, for a mission's open, current and done looks.
    missions.iconMission.AddRange(new[] { sprite("mission_open"), sprite("mission_current"), sprite("mission_done") });

    // buyedColor is pure green; freeColor is white, which Program.describe leaves out.
    buyer.freeColor = Color.white;
    buyer.buyedColor = new Color(0, 1, 0);
    // Engine, stop and brake each have four levels, with level 1 free; wagons list three prices.
    buyer.pricesEngine.AddRange(new[] { 0, 5000, 20000, 50000 });
    buyer.pricesStop.AddRange(new[] { 0, 3000, 10000, 30000 });
    buyer.pricesWagons.AddRange(new[] { 10000, 25000, 60000 });
    buyer.pricesBrake.AddRange(new[] { 0, 4000, 15000, 40000 });
    buyer.pricesTrain.AddRange(new[] { 150000 });
    return main;
  }

  /// <summary>
  /// Every object gets a 100 by 50 size, which SFun.getSizeGameObject reads. A null parent makes a
  /// root.
  /// </summary>
  private static GameObject add(GameObject parent, string name)
  {
    GameObject gameObject = new GameObject(name);
    gameObject.transform.SetParent(parent?.transform);
    ((RectTransform)gameObject.transform).sizeDelta = new Vector2(100, 50);
    return gameObject;
  }

  /// <summary>
  /// A button is an object with an Image and a Button whose onClick calls the handler.
  /// </summary>
  private static GameObject button(GameObject parent, string name, Action onClick)
  {
    GameObject gameObject = add(parent, name);
    gameObject.AddComponent<Image>();
    gameObject.AddComponent<Button>().onClick.AddListener(onClick);
    return gameObject;
  }

  /// <summary>
  /// Returns the Counter so callers can assign it to a field; its Text is the one Counter writes
  /// to.
  /// </summary>
  private static Counter counter(GameObject parent, string name)
  {
    GameObject gameObject = add(parent, name);
    gameObject.AddComponent<Text>();
    return gameObject.AddComponent<Counter>();
  }

  /// <summary>
  /// Sprites carry only a name, which is what the printed output shows.
  /// </summary>
  private static Sprite sprite(string name)
  {
    return new Sprite { name = name };
  }
}
