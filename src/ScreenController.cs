/*
 * Holds the screen roots and one shared message box. showBox fills in the box text and picks which
 * of its four buttons show. yesBox then carries out the action named by the static showBoxState,
 * using Buyer.buyedNum and Buyer.addMoney, so both must be set before the box opens. closeBox only
 * hides the box, and resumes the train after a mission box.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenController : MonoBehaviour
{
  public GameObject startScreen, gameMenu, prefsMenu, shopMenu, missionMenu, missionNext, missionComplete,
    tutorialMenu, wagonLayoutScroll, messageBox;
  public static Enums.ShowBox showBoxState;

  public void showBox(string text, bool yes, bool no, bool ok, bool close)
  {
    SFun.getChildGameObject(messageBox, "box_text").GetComponent<Text>().text = text;
    SFun.getChildGameObject(messageBox, "yes").SetActive(yes);
    SFun.getChildGameObject(messageBox, "no").SetActive(no);
    SFun.getChildGameObject(messageBox, "ok").SetActive(ok);
    SFun.getChildGameObject(messageBox, "close").SetActive(close);
    messageBox.SetActive(true);
  }

  public void showScreen(Enums.ScreenState state)
  {
    if (state == Enums.ScreenState.MissionComplete)
      missionComplete.SetActive(true);
    else
      missionNext.SetActive(true);
  }

  public void yesBox()
  {
    messageBox.SetActive(false);
    Train.Prefs prefs = GetComponent<MainController>().currentPrefs;
    if (showBoxState == Enums.ShowBox.SellWagon)
    {
      // Selling adds Buyer.addMoney to the saved total and updates both money displays.
      int money = PlayerPrefs.GetInt("allmoney") + Buyer.addMoney;
      PlayerPrefs.SetInt("allmoney", money);
      GetComponent<MainController>().countMoneyChoose.text = "$ " + money;
      GetComponent<MainController>().countMoney.number = money;
      // On this path buyedNum 1 means a reserve wagon, 2 a coupe, and any other value an SV wagon.
      if (Buyer.buyedNum == 1)
        prefs.wagonReserve--;
      else if (Buyer.buyedNum == 2)
        prefs.wagonCoupe--;
      else
        prefs.wagonSV--;
    }
    else
    {
      // BuyEngine maps to 0, BuyStop to 1 and BuyWagon to 2. Any other state maps to 3, the brake.
      int category = showBoxState == Enums.ShowBox.BuyEngine ? 0 : showBoxState == Enums.ShowBox.BuyStop ? 1 :
        showBoxState == Enums.ShowBox.BuyWagon ? 2 : 3;
      // Without enough money the box reopens with only OK, and the method returns before prefs are
      // changed or saved.
      if (GetComponent<Buyer>().buyObject(category, Buyer.buyedNum) == Enums.BuyState.Nomoney)
      {
        showBox("Not enough money.", false, false, true, false);
        return;
      }
      if (category == 0)
        prefs.currentEngine = Buyer.buyedNum;
      else if (category == 1)
        prefs.currentStop = Buyer.buyedNum;
      else if (category == 3)
        prefs.currentBrake = Buyer.buyedNum;
      else if (Buyer.buyedNum == 0)
        prefs.wagonReserve++;
      else if (Buyer.buyedNum == 1)
        prefs.wagonCoupe++;
      else
        prefs.wagonSV++;
    }
    // Prefs are saved before checkPrefs runs, on both the sell path and the buy path.
    GetComponent<MainController>().savePrefs();
    GetComponent<Buyer>().checkPrefs();
  }

  public void closeBox()
  {
    messageBox.SetActive(false);
    if (showBoxState == Enums.ShowBox.ShowMission)
      GetComponent<MainController>().startTrainMotion();
  }
}
