/*
 * Checks the shop: unpaid purchases change nothing, a paid money pack adds money and counts toward
 * mission 9, and paid ad removal lasts across a restart.
 */
using UnityEngine;
using Xunit;

[Collection("engine")]
public class ShopTests
{
  [Fact]
  public void UnpaidStoreLeavesMoneyAndAds()
  {
    Game.Fresh();
    PlayerPrefs.SetInt("allmoney", 1000);
    Game.Start();
    Assert.True(Game.Find("noads0").activeSelf);
    Assert.True(MainController.adMob.showAds);
    Game.Click("money50");
    Game.Click("noads0");
    Game.Click("restore");
    Assert.Equal(1000, PlayerPrefs.GetInt("allmoney"));
    Assert.True(Game.Find("noads0").activeSelf);
    Assert.True(MainController.adMob.showAds);
    // The price of item 2, 1 stays 25000, the price the wagon sale test charges.
    Assert.Equal(25000, Game.main.GetComponent<Buyer>().GetPrice(2, 1));
  }

  /// <summary>
  /// money50 adds 50000 to the saved 1000, and mission 9's goal of 100000 shows that total.
  /// </summary>
  [Fact]
  public void PaidMoney50AddsMoneyAndMovesMission9()
  {
    Game.Fresh();
    Game.SetMissionsDone(8);
    PlayerPrefs.SetInt("allmoney", 1000);
    Game.Start();
    AppStore.paid = true;
    Game.Click("money50");
    Assert.Equal(51000, PlayerPrefs.GetInt("allmoney"));
    Assert.Equal("$ 51000", Game.TextOf("money_choose"));
    Assert.Equal("51000", Game.TextOf("money"));
    Assert.Equal("Mission 9: 51000/100000", Game.TextOf("mission_text_current"));
  }

  [Fact]
  public void PaidNoAdsTurnsAdsOffAndTheRestoreKeepsThemOff()
  {
    Game.Fresh();
    Game.Start();
    AppStore.paid = true;
    Game.Click("noads0");
    Assert.False(Game.Find("noads0").activeSelf);
    Assert.False(MainController.adMob.showAds);

    // Owned products and prefs both survive Start, so the ads stay off although the store no
    // longer pays.
    AppStore.paid = false;
    Game.Start();
    Assert.False(Game.Find("noads0").activeSelf);
    Assert.False(MainController.adMob.showAds);
  }
}
