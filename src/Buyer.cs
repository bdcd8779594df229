/*
 * Drives the train upgrade screen and the in-game shop. checkPrefs and setPrefs redraw the
 * preferences and shop menus from MainController.currentPrefs and the static unlock flags in
 * buyedPrefs. buyElement and sellElement read the clicked button's name, check the player's
 * limits, then open a ScreenController confirmation box, leaving the chosen slot or refund in
 * static fields alongside ScreenController.showBoxState. Real-money products go from buyShop to
 * buyObject(product) and AppStore.Buy, then to InitAd or BuyPurchase. In-game currency is spent
 * through buyObject(category, num) against the "allmoney" PlayerPrefs key. Start must fill prices
 * before any price lookup.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Buyer : MonoBehaviour
{
  // Use this for initialization
  private void Start()
  {
    // The order of these Add calls fixes the category index used everywhere else: 0 engine, 1
    // stop, 2 wagons, 3 brake, 4 train. buyElement, GetPrice and buyObject(category, num) all
    // index prices by these positions, so reordering them changes which price each category shows
    // and charges.
    prices.Add(pricesEngine);
    prices.Add(pricesStop);
    prices.Add(pricesWagons);
    prices.Add(pricesBrake);
    prices.Add(pricesTrain);
    // Runs only after prices is filled, because checkPrefs ends in setPrefs and the menus must
    // reflect the saved state from the first frame.
    checkPrefs();
  }

  /// <summary>
  /// Rebuilds the preferences menu from the current engine, stop and brake levels and the wagon
  /// counts. It then raises mission 14, caps trainConst, refreshes the unlock state through
  /// setPrefs and resets the wagon scroll. buyElement calls it after every purchase attempt that
  /// does not return early.
  /// </summary>
  public void checkPrefs()
  {
    // engine
    for (int i = 1; i <= 4; i++)
    {
      // The first pass hides all four check markers per category and tints them freeColor, so only
      // the single marker switched on below stays visible.
      SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu, "engine" + i + "_check")
        .SetActive(false);
      SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu, "stop" + i + "_check")
        .SetActive(false);
      SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu, "brake" + i + "_check")
        .SetActive(false);
      SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu, "engine" + i + "_check")
       .GetComponent<Image>().color = freeColor;
      SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu, "stop" + i + "_check")
       .GetComponent<Image>().color = freeColor;
      SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu, "brake" + i + "_check")
       .GetComponent<Image>().color = freeColor;
    }
    // Slots 1 to the current level are tinted buyedColor. For example, currentEngine 2 colours
    // engine1 and engine2, and the marker below then appears on engine3, the next level to buy.
    for (int i = 1; i <= GetComponent<MainController>().currentPrefs.currentEngine; i++)
    {
      SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu, "engine" + i)
       .GetComponent<Image>().color = buyedColor;
    }
    for (int i = 1; i <= GetComponent<MainController>().currentPrefs.currentStop; i++)
    {
      SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu, "stop" + i)
       .GetComponent<Image>().color = buyedColor;
    }
    for (int i = 1; i <= GetComponent<MainController>().currentPrefs.currentBrake; i++)
    {
      SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu, "brake" + i)
       .GetComponent<Image>().color = buyedColor;
    }
    SFun.getChildGameObject(
      GetComponent<ScreenController>().prefsMenu,
      "engine" + (GetComponent<MainController>().currentPrefs.currentEngine + 1) + "_check")
      .SetActive(true);
    SFun.getChildGameObject(
     GetComponent<ScreenController>().prefsMenu,
     "stop" + (GetComponent<MainController>().currentPrefs.currentStop + 1) + "_check")
     .SetActive(true);
    SFun.getChildGameObject(
     GetComponent<ScreenController>().prefsMenu,
     "brake" + (GetComponent<MainController>().currentPrefs.currentBrake + 1) + "_check")
     .SetActive(true);
    //wagon
    int reserve = GetComponent<MainController>().currentPrefs.wagonReserve;
    // coupe and sv are running totals that mark where each wagon type ends, not the counts of each
    // type. With 3 reserve, 2 coupe and 1 SV wagon this gives reserve=3, coupe=5 and sv=6. Slots
    // 1-3 then get the reserve sprite, 4-5 coupe, 6 SV, and the label reads "6/10".
    int coupe = GetComponent<MainController>().currentPrefs.wagonReserve + GetComponent<MainController>().currentPrefs.wagonCoupe;
    int sv = GetComponent<MainController>().currentPrefs.wagonReserve +
      GetComponent<MainController>().currentPrefs.wagonCoupe +
      GetComponent<MainController>().currentPrefs.wagonSV;
    // With no reserve wagons, or a zero running total at coupe, the method stops here. The wagon
    // slots, the mission check, trainConst, setPrefs and the scroll reset are then all skipped.
    if (reserve == 0 || coupe == 0)
    {
      return;
    }

    SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu, "wagon_count")
      .GetComponent<Text>().text = sv + "/10";
    // All ten slots are hidden first, so a slot freed by a sale does not keep its old sprite on
    // screen.
    for (int i = 1; i <= 10; i++)
    {
      SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu, "wagon" + i)
      .SetActive(false);
    }
    for (int i = 1; i <= reserve; i++)
    {
      SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu, "wagon" + i)
        .SetActive(true);
      SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu, "wagon" + i)
      .GetComponent<Image>().sprite = GetComponent<MainController>().wagonSprites.wagonReserve;
    }
    for (int i = reserve + 1; i <= coupe; i++)
    {
      SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu, "wagon" + i)
        .SetActive(true);
      SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu, "wagon" + i)
      .GetComponent<Image>().sprite = GetComponent<MainController>().wagonSprites.wagonCoupe;
    }
    for (int i = coupe + 1; i <= sv; i++)
    {
      SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu, "wagon" + i)
        .SetActive(true);
      SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu, "wagon" + i)
      .GetComponent<Image>().sprite = GetComponent<MainController>().wagonSprites.wagonSV;
    }
    GetComponent<MainController>().countWagons.text = sv.ToString();
    // mission stattion
    if (GetComponent<MainController>().currentPrefs.currentBrake >= 2 &&
        GetComponent<MainController>().currentPrefs.currentEngine >= 2 &&
        GetComponent<MainController>().currentPrefs.currentStop == 2
       )
    {
      // Mission 14 is raised only when brake and engine are both at level 2 or above and stop is
      // exactly 2.
      GetComponent<MissionController>().startMission(14, 1);
    }

    // Each wagon adds 0.03, so 6 wagons give 0.18. If that exceeds the current engine's slowSpeed,
    // the value is set 0.1 below slowSpeed rather than to it. With slowSpeed 0.25 and 10 wagons,
    // 0.3 becomes 0.15.
    GetComponent<MainController>().trainConst = sv * 0.03f;
    if (GetComponent<MainController>().trainConst > GetComponent<MainController>()
     .allEngine[GetComponent<MainController>().currentPrefs.currentEngine].slowSpeed)
    {
      GetComponent<MainController>().trainConst = GetComponent<MainController>()
       .allEngine[GetComponent<MainController>().currentPrefs.currentEngine].slowSpeed - 0.1f;
    }
    setPrefs();
    // The scroll reset runs in a coroutine so it happens on the next frame, after the slot objects
    // toggled above have been laid out.
    StartCoroutine(waitCheck());
  }

  private System.Collections.IEnumerator waitCheck()
  {
    yield return null;
    // A horizontalNormalizedPosition of 0 is the left end of a ScrollRect, so the wagon strip
    // starts at its first slot.
    GetComponent<ScreenController>().wagonLayoutScroll.GetComponent<ScrollRect>().horizontalNormalizedPosition = 0;
  }

  /// <summary>
  /// For each of the four unlockable items, shows either the shop's "_open" marker or its "_price"
  /// label, and swaps the locked or open sprite on the matching preferences slot. It then sets the
  /// category icons from the current levels. Category 3 is not set here.
  /// </summary>
  private void setPrefs()
  {
    if (buyedPrefs.engineBuyed)
    {
      // engine4 is the slot gated by this unlock. buyElement sends a click on it to buyShop(1)
      // until engineBuyed is set.
      SFun.getChildGameObject(GetComponent<ScreenController>().shopMenu, "engine_open").SetActive(true);
      SFun.getChildGameObject(GetComponent<ScreenController>().shopMenu, "engine_price").SetActive(false);
      SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu, "engine4")
       .GetComponent<Image>().sprite = GetComponent<MainController>().lockedSprites.engineOpen;
    }
    else
    {
      SFun.getChildGameObject(GetComponent<ScreenController>().shopMenu, "engine_open").SetActive(false);
      SFun.getChildGameObject(GetComponent<ScreenController>().shopMenu, "engine_price").SetActive(true);
      SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu, "engine4")
       .GetComponent<Image>().sprite = GetComponent<MainController>().lockedSprites.engineLocked;
    }
    //stop
    if (buyedPrefs.stopBuyed)
    {
      SFun.getChildGameObject(GetComponent<ScreenController>().shopMenu, "stop_open").SetActive(true);
      SFun.getChildGameObject(GetComponent<ScreenController>().shopMenu, "stop_price").SetActive(false);
      SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu, "stop4")
       .GetComponent<Image>().sprite = GetComponent<MainController>().lockedSprites.stopOpen;
    }
    else
    {
      SFun.getChildGameObject(GetComponent<ScreenController>().shopMenu, "stop_open").SetActive(false);
      SFun.getChildGameObject(GetComponent<ScreenController>().shopMenu, "stop_price").SetActive(true);
      SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu, "stop4")
       .GetComponent<Image>().sprite = GetComponent<MainController>().lockedSprites.stopLocked;
    }
    // brake
    if (buyedPrefs.brakeBuyed)
    {
      SFun.getChildGameObject(GetComponent<ScreenController>().shopMenu, "brake_open").SetActive(true);
      SFun.getChildGameObject(GetComponent<ScreenController>().shopMenu, "brake_price").SetActive(false);
      SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu, "brake4")
       .GetComponent<Image>().sprite = GetComponent<MainController>().lockedSprites.brakeOpen;
    }
    else
    {
      SFun.getChildGameObject(GetComponent<ScreenController>().shopMenu, "brake_open").SetActive(false);
      SFun.getChildGameObject(GetComponent<ScreenController>().shopMenu, "brake_price").SetActive(true);
      SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu, "brake4")
       .GetComponent<Image>().sprite = GetComponent<MainController>().lockedSprites.brakeLocked;
    }
    // wagon
    if (buyedPrefs.wagonBuyed)
    {
      SFun.getChildGameObject(GetComponent<ScreenController>().shopMenu, "wagon_open").SetActive(true);
      SFun.getChildGameObject(GetComponent<ScreenController>().shopMenu, "wagon_price").SetActive(false);
      // For wagons the gated button is wagon3_buy, which buyElement reads as index 2, the first
      // index needing the unlock.
      SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu, "wagon3_buy")
       .GetComponent<Image>().sprite = GetComponent<MainController>().lockedSprites.wagonOpen;
    }
    else
    {
      SFun.getChildGameObject(GetComponent<ScreenController>().shopMenu, "wagon_open").SetActive(false);
      SFun.getChildGameObject(GetComponent<ScreenController>().shopMenu, "wagon_price").SetActive(true);
      SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu, "wagon3_buy")
       .GetComponent<Image>().sprite = GetComponent<MainController>().lockedSprites.wagonLocked;
    }
    // icons
    Sprite engineSelectedSprite = GetComponent<MainController>().engineSprites[GetComponent<MainController>().currentPrefs.currentEngine];
    // engineSprites is indexed by the level itself, so it needs an entry for every level from 0 up
    // to the highest, and likewise stopSprites and brakeSprites below.
    SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu, "category1")
     .GetComponent<Image>().sprite = engineSelectedSprite;
    // stop
    Sprite stopSelectedSprite = GetComponent<MainController>().stopSprites[GetComponent<MainController>().currentPrefs.currentStop];
    SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu, "category2")
     .GetComponent<Image>().sprite = stopSelectedSprite;
    // brake
    Sprite brakeSelectedSprite = GetComponent<MainController>().brakeSprites[GetComponent<MainController>().currentPrefs.currentBrake];
    SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu, "category4")
     .GetComponent<Image>().sprite = brakeSelectedSprite;
  }

  /// <summary>
  /// Works out which wagon type the clicked slot holds from its sprite and prices a 30% refund.
  /// Unless the player would drop below the starting count of that type, it opens the SellWagon
  /// confirmation box.
  /// </summary>
  public void sellElement()
  {
    string gameName = EventSystem.current.currentSelectedGameObject.name;
    // Every non-digit is stripped and the rest parsed, so "wagon7" gives 7. A name with no digits
    // makes int.Parse throw.
    int num = int.Parse(Regex.Replace(gameName, "[^0-9]", string.Empty));
    if (SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu,
        "wagon" + num).GetComponent<Image>().sprite == GetComponent<MainController>().wagonSprites.wagonReserve)
    {
      // Here num switches from a slot number to a wagon type: 1 reserve, 2 coupe, 3 SV. If the
      // sprite matches none of the three, num stays the slot number.
      num = 1;
    }
    else if (SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu,
      "wagon" + num).GetComponent<Image>().sprite == GetComponent<MainController>().wagonSprites.wagonCoupe)
    {
      num = 2;
    }
    else if (SFun.getChildGameObject(GetComponent<ScreenController>().prefsMenu,
      "wagon" + num).GetComponent<Image>().sprite == GetComponent<MainController>().wagonSprites.wagonSV)
    {
      num = 3;
    }
    if (num <= pricesWagons.Count)
    {
      // The refund is 30% of the type's buy price, truncated to an int. A price of 10000 gives
      // addMoney 3000.
      addMoney = (int)(pricesWagons[num - 1] * 0.3f);
    }
    else
    {
      // This fallback applies only when num is beyond the wagon price list, which happens when the
      // slot sprite matched no wagon type.
      addMoney = 100000;
    }
    // The sound plays before the checks below, so it is heard even when the sale is refused.
    if (!GetComponent<MainController>().setS.isPlaying)
      GetComponent<MainController>().setS.Play();
    buyedNum = num;
    #region get game object

    if (gameName.Contains("wagon"))
    {
      if (buyedNum == 1)
      {
        // The lower bound is the starting setup for the chosen train, read at index
        // MainController.choose - 1. A player who started with 2 reserve wagons and still has 2
        // cannot sell one.
        if (GetComponent<MainController>().currentPrefs.wagonReserve <=
          GetComponent<MainController>().startPrefs[MainController.choose - 1].wagonReserve)
        {
          GetComponent<ScreenController>().showBox(LanguageController.noSellS[LanguageController.langNum], false,
            false, true,
            false);
          return;
        }
      }
      else if (buyedNum == 2)
      {
        if (GetComponent<MainController>().currentPrefs.wagonCoupe <=
          GetComponent<MainController>().startPrefs[MainController.choose - 1].wagonCoupe)
        {
          GetComponent<ScreenController>().showBox(LanguageController.noSellS[LanguageController.langNum], false,
            false, true,
            false);
          return;
        }
      }
      else if (buyedNum == 3)
      {
        if (GetComponent<MainController>().currentPrefs.wagonSV <=
          GetComponent<MainController>().startPrefs[MainController.choose - 1].wagonSV)
        {
          GetComponent<ScreenController>().showBox(LanguageController.noSellS[LanguageController.langNum], false,
            false, true,
            false);
          return;
        }
      }
      // The box state is set before the box is shown, so the confirmation is tied to selling.
      // buyedNum and addMoney already hold the wagon type and refund.
      ScreenController.showBoxState = Enums.ShowBox.SellWagon;
      GetComponent<ScreenController>().showBox(LanguageController.sellS[LanguageController.langNum] + addMoney + " $?",
        true, true,
        false, false);
    }
    #endregion
  }

  /// <summary>
  /// Handles a click on an upgrade or wagon button, either opening a priced confirmation box or
  /// sending locked top items to the real-money shop. checkPrefs runs at the end unless a check
  /// returned early.
  /// </summary>
  public void buyElement()
  {
    string gameName = EventSystem.current.currentSelectedGameObject.name;
    // Subtracting 1 makes num a zero-based index into both the level and the price list. "engine3"
    // gives 2, which passes only while currentEngine is below 2.
    int num = int.Parse(Regex.Replace(gameName, "[^0-9]", string.Empty)) - 1;
    buyedNum = num;
    if (gameName.Contains("engine"))
    {
      if (GetComponent<MainController>().currentPrefs.currentEngine >= num)
        return;
      // Indexes 0-2 (buttons 1-3) are always for sale. Index 3 needs engineBuyed, otherwise the
      // click goes to the store through buyShop(1).
      if (num < 3 || buyedPrefs.engineBuyed)
      {
        ScreenController.showBoxState = Enums.ShowBox.BuyEngine;
        // prices[0] is the engine list filled first in Start, and num picks the entry for the
        // clicked level.
        GetComponent<ScreenController>().showBox(LanguageController.buyS[LanguageController.langNum] + prices[0][num] + " $?", true, true, false, false);
        if (!GetComponent<MainController>().setS.isPlaying)
          GetComponent<MainController>().setS.Play();
      }
      else
        buyShop(1);
    }
    else if (gameName.Contains("stop"))
    {
      if (GetComponent<MainController>().currentPrefs.currentStop >= num)
        return;
      if (num < 3 || buyedPrefs.stopBuyed)
      {
        ScreenController.showBoxState = Enums.ShowBox.BuyStop;
        GetComponent<ScreenController>().showBox(LanguageController.buyS[LanguageController.langNum] + prices[1][num] + " $?", true, true, false, false);
        if (!GetComponent<MainController>().setS.isPlaying)
          GetComponent<MainController>().setS.Play();
      }
      else
        buyShop(2);
    }
    else if (gameName.Contains("wagon"))
    {
      int sv = GetComponent<MainController>().currentPrefs.wagonReserve +
        GetComponent<MainController>().currentPrefs.wagonCoupe +
        GetComponent<MainController>().currentPrefs.wagonSV;
      // Wagons have no level check, only a total cap of 10 across all three types, which matches
      // the ten slots drawn by checkPrefs.
      if (sv >= 10)
      {
        GetComponent<ScreenController>().showBox(LanguageController.noBuyS[LanguageController.langNum], false, false, true, false);
        return;
      }
      // For wagons the cut-off is index 2, not 3, so only buttons 1 and 2 are free to buy without
      // the wagon unlock.
      if (num < 2 || buyedPrefs.wagonBuyed)
      {
        ScreenController.showBoxState = Enums.ShowBox.BuyWagon;
        GetComponent<ScreenController>().showBox(LanguageController.buyS[LanguageController.langNum] + prices[2][num] + " $?", true, true, false, false);
        if (!GetComponent<MainController>().setS.isPlaying)
          GetComponent<MainController>().setS.Play();
      }
      else
        buyShop(4);
    }
    else if (gameName.Contains("brake"))
    {
      if (GetComponent<MainController>().currentPrefs.currentBrake >= num)
        return;
      if (num < 3 || buyedPrefs.brakeBuyed)
      {
        ScreenController.showBoxState = Enums.ShowBox.BuyBrake;
        // The brake price list sits at index 3, while buyShop uses code 3 for brake and 4 for
        // wagon. The two numberings do not match.
        GetComponent<ScreenController>().showBox(LanguageController.buyS[LanguageController.langNum] + prices[3][num] + " $?", true, true, false, false);
        if (!GetComponent<MainController>().setS.isPlaying)
          GetComponent<MainController>().setS.Play();
      }
      else
        buyShop(3);
    }

    checkPrefs();
  }

  // MARKET

  public void buyShop(int sh)
  {
    // The case values are shop codes, not prices or indexes: 0 removes ads, 50, 250 and 1000 are
    // money packs, and 1-4 are the engine, stop, brake and wagon unlocks. An unlisted code does
    // nothing.
    switch (sh)
    {
      // Unlock ads
      case 0:
        buyObject(Enums.BuyProduct.NoAds);
        break;
        
      // Get money
      case 50:
        buyObject(Enums.BuyProduct.Money50K);
        break;
      case 250:
        buyObject(Enums.BuyProduct.Money250K);
        break;
      case 1000:
        buyObject(Enums.BuyProduct.Money1000K);
        break;
      // train

      case 1:
        // An unlock already held is never sent to the store again, so a repeated tap does not
        // charge twice.
        if (!buyedPrefs.engineBuyed)
          buyObject(Enums.BuyProduct.TrainEngine);
        break;
      case 2:
        if (!buyedPrefs.stopBuyed)
          buyObject(Enums.BuyProduct.TrainStop);
        break;
      case 3:
        if (!buyedPrefs.brakeBuyed)
          buyObject(Enums.BuyProduct.TrainBrake);
        break;
      case 4:
        if (!buyedPrefs.wagonBuyed)
          buyObject(Enums.BuyProduct.TrainWagon);
          break;
    }
  }

  public void buyObject(Enums.BuyProduct product)
  {
    // Nothing is granted unless AppStore.Buy returns true. A refused or failed payment is only
    // logged.
    if (!AppStore.Buy(product.ToString()))
    {
      Debug.Log("Store: " + product + " not paid");
      return;
    }
    if (product == Enums.BuyProduct.NoAds)
      InitAd(true);
    else
      BuyPurchase(product);
  }

  public int GetPrice(int category, int num)
  {
    // category follows the Start order (0 engine … 4 train). An index outside a list throws
    // ArgumentOutOfRangeException.
    return prices[category][num];
  }

  /// <summary>
  /// Spends in-game money only. It returns Buy after saving the new balance, or Nomoney without
  /// changing anything. It does not raise the player's level, so callers must act on the result.
  /// With 12000 saved and a price of 10000, 2000 is stored. A price exactly equal to the balance is
  /// allowed and leaves 0.
  /// </summary>
  public Enums.BuyState buyObject(int category, int num)
  {
    int newValue = PlayerPrefs.GetInt("allmoney") - prices[category][num];
    if (newValue >= 0)
    {
      PlayerPrefs.SetInt("allmoney", newValue);
      GetComponent<MainController>().countMoneyChoose.text = "$ " + newValue;
      GetComponent<MainController>().countMoney.number = newValue;
      Debug.Log("Buy success");
      // Mission 4 is raised with progress 1 on every successful in-game purchase.
      GetComponent<MissionController>().startMission(4, 1);
      return Enums.BuyState.Buy;
    }
    else
    {
      Debug.Log("Buy fail: no money");
      return Enums.BuyState.Nomoney;
    }
  }

  public void InitPrefs(Enums.BuyProduct product, bool buyed)
  {
    // The argument is overwritten, so whatever is passed, the matching unlock flag ends up true.
    // Products without a case, such as money packs, change no flag and only trigger the redraw.
    buyed = true;
    switch (product)
    {
      case Enums.BuyProduct.TrainEngine:
        buyedPrefs.engineBuyed = buyed;
        break;
      case Enums.BuyProduct.TrainStop:
        buyedPrefs.stopBuyed = buyed;
        break;
      case Enums.BuyProduct.TrainBrake:
        buyedPrefs.brakeBuyed = buyed;
        break;
      case Enums.BuyProduct.TrainWagon:
        buyedPrefs.wagonBuyed = buyed;
        break;
    }
    setPrefs();
  }

  public void RestoreTransactions()
  {
    // Ad removal is set from store ownership in both directions. The loop below only ever unlocks
    // items and never relocks one that is not owned.
    InitAd(AppStore.Owns(Enums.BuyProduct.NoAds.ToString()));
    foreach (Enums.BuyProduct product in new[] { Enums.BuyProduct.TrainEngine, Enums.BuyProduct.TrainStop, Enums.BuyProduct.TrainBrake, Enums.BuyProduct.TrainWagon })
    {
      if (AppStore.Owns(product.ToString()))
        InitPrefs(product, true);
    }
  }

  public void InitAd(bool removed)
  {
    InitAd(removed, false);
  }

  public void InitAd(bool removed, bool fail)
  {
    // AD_REMOVED starts true and keeps the last value passed here.
    AD_REMOVED = removed;

    if (AD_REMOVED)
    {
      SFun.getChildGameObject(GetComponent<ScreenController>().shopMenu, "noads0").SetActive(false);
      Debug.Log("! Set AD removed");
    }
    else
    {
      // When ads are not removed, the noads0 button is shown unless fail is set. So a failure
      // hides the button without removing the ads.
      SFun.getChildGameObject(GetComponent<ScreenController>().shopMenu, "noads0").SetActive(!fail);
      Debug.Log("! Set AD exists");
    }
    // Ads are initialised as enabled exactly when they have not been removed.
    MainController.adMob.Init(!AD_REMOVED);
  }


  /// <summary>
  /// Money packs add 50000, 250000 or 1000000 to the saved balance. Unlock products leave the
  /// balance unchanged but still rewrite it. Every listed product logs the same completion event.
  /// </summary>
  public void BuyPurchase(Enums.BuyProduct product)
  {
    int pc = PlayerPrefs.GetInt("allmoney");
    switch (product)
    {
      case Enums.BuyProduct.Money50K:
        pc += 50000;
        Amplitude.Instance.logEvent("STORE_BUY.Completed", new Dictionary<string, object>{
          {"Target", product.ToString()}
        });
        break;
      case Enums.BuyProduct.Money250K:
        pc += 250000;
        Amplitude.Instance.logEvent("STORE_BUY.Completed", new Dictionary<string, object>{
          {"Target", product.ToString()}
        });
        break;
      case Enums.BuyProduct.Money1000K:
        pc += 1000000;
        Amplitude.Instance.logEvent("STORE_BUY.Completed", new Dictionary<string, object>{
          {"Target", product.ToString()}
        });
        break;
      case Enums.BuyProduct.TrainEngine:
      Amplitude.Instance.logEvent("STORE_BUY.Completed", new Dictionary<string, object>{
        {"Target", product.ToString()}
      });
      break;
      case Enums.BuyProduct.TrainStop:
      Amplitude.Instance.logEvent("STORE_BUY.Completed", new Dictionary<string, object>{
        {"Target", product.ToString()}
      });
      break;
      case Enums.BuyProduct.TrainBrake:
      Amplitude.Instance.logEvent("STORE_BUY.Completed", new Dictionary<string, object>{
        {"Target", product.ToString()}
      });
      break;
      case Enums.BuyProduct.TrainWagon:
      Amplitude.Instance.logEvent("STORE_BUY.Completed", new Dictionary<string, object>{
        {"Target", product.ToString()}
      });
      break;
    }

    PlayerPrefs.SetInt("allmoney", pc);
    GetComponent<MainController>().countMoneyChoose.text = "$ " + pc;
    GetComponent<MainController>().countMoney.number = pc;
    // Missions 9, 13, 17 and 20 receive the new total balance as their value, not the amount
    // added.
    GetComponent<MissionController>().startMission(9, pc);
    GetComponent<MissionController>().startMission(13, pc);
    GetComponent<MissionController>().startMission(17, pc);
    GetComponent<MissionController>().startMission(20, pc);
    // Called for every product. For money packs InitPrefs changes no flag and just refreshes the
    // shop and slot sprites.
    InitPrefs(product, true);
  }

  
  /// <summary>
  /// Static, so the unlock flags are shared by every Buyer instance and outlive any single one.
  /// </summary>
  public static Train.BuyedPrefs buyedPrefs = new Train.BuyedPrefs();
  /// <summary>
  /// Holds a wagon type (1-3) after sellElement, but a zero-based slot index after buyElement.
  /// </summary>
  public static int buyedNum = 0;
  /// <summary>
  /// The refund last computed by sellElement, the same amount quoted in the sell confirmation text.
  /// </summary>
  public static int addMoney = 0;
  public Color freeColor;
  public Color buyedColor;
  public List<int> pricesEngine = new List<int>();
  public List<int> pricesStop = new List<int>();
  public List<int> pricesWagons = new List<int>();
  public List<int> pricesBrake = new List<int>();
  public List<int> pricesTrain = new List<int>();
  /// <summary>
  /// Filled only in Start from the five public lists, so lookups before Start find it empty.
  /// </summary>
  private List<List<int>> prices = new List<List<int>>();
  /// <summary>
  /// Starts as true and is replaced by the first InitAd call.
  /// </summary>
  private bool AD_REMOVED = true;
}
