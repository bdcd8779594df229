/*
 * Checks the train setup screen: the starting wagons and engine, buying and selling with their
 * prices, refusals that leave money and the save unchanged, and an upgrade set in the save that
 * completes a mission at start.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("engine")]
public class SetupTests
{
  /// <summary>
  /// The color of a bought upgrade's image, compared as text.
  /// </summary>
  private static readonly string bought = new Color(0, 1, 0).ToString();

  [Fact]
  public void StartShowsTrainOneStartSetup()
  {
    Game.Fresh();
    Game.Start();
    Assert.Equal("3/10", Game.TextOf("wagon_count"));
    Assert.Equal("wagon_reserve", Game.SpriteOf("wagon2"));
    Assert.Equal("wagon_coupe", Game.SpriteOf("wagon3"));
    Assert.False(Game.Find("wagon4").activeSelf);
    Assert.Equal(bought, Game.Find("engine1").GetComponent<Image>().color.ToString());
    Assert.True(Game.Find("engine2_check").activeSelf);
  }

  /// <summary>
  /// engine3 costs 20000 (100000 → 80000), and a wagon costs 10000, so the restart shows 70000 and
  /// 4 wagons.
  /// </summary>
  [Fact]
  public void BuyingAnUpgradeChargesAndARestartKeepsIt()
  {
    Game.Fresh();
    PlayerPrefs.SetInt("allmoney", 100000);
    Game.Start();
    Game.Click("engine3");
    Assert.Equal("Buy for 20000 $?", Game.TextOf("box_text"));
    Game.Click("yes");
    Assert.Equal(80000, PlayerPrefs.GetInt("allmoney"));
    Assert.Equal(bought, Game.Find("engine2").GetComponent<Image>().color.ToString());
    Assert.True(Game.Find("engine3_check").activeSelf);
    Game.Click("wagon1_buy");
    Game.Click("yes");
    Assert.Equal("4/10", Game.TextOf("wagon_count"));

    Game.Start();
    Assert.Equal("$ 70000", Game.TextOf("money_choose"));
    Assert.Equal("4/10", Game.TextOf("wagon_count"));
    Assert.True(Game.Find("engine3_check").activeSelf);
  }

  /// <summary>
  /// A sale pays 30%. A 10000 wagon gives 3000 (100000 − 10000 + 3000 = 93000), and the wagon
  /// bought through wagon2_buy, shown as wagon4, sells for 7500, 30% of 25000.
  /// </summary>
  [Fact]
  public void SellingABoughtWagonPaysBack30PercentOfItsPrice()
  {
    Game.Fresh();
    PlayerPrefs.SetInt("allmoney", 100000);
    Game.Start();
    Game.Click("wagon1_buy");
    Game.Click("yes");
    Game.Click("wagon1");
    Assert.Equal("Sell for 3000 $?", Game.TextOf("box_text"));
    Game.Click("yes");
    Assert.Equal(93000, PlayerPrefs.GetInt("allmoney"));
    Assert.Equal("$ 93000", Game.TextOf("money_choose"));
    Assert.Equal("3/10", Game.TextOf("wagon_count"));
    Game.Click("wagon2_buy");
    Game.Click("yes");
    Game.Click("wagon4");
    Assert.Equal("Sell for 7500 $?", Game.TextOf("box_text"));
  }

  /// <summary>
  /// An owned engine opens no box, a refused sale shows only ok, and a "no" closes the box. 15000
  /// is below engine3's 20000, so buying it is refused. 6 + 4 = 10 wagons fills the train, so
  /// buying is refused.
  /// </summary>
  [Fact]
  public void RefusedBuysAndSalesChangeNothing()
  {
    Game.Fresh();
    PlayerPrefs.SetInt("allmoney", 15000);
    Game.Start();
    Game.Click("engine1");
    Assert.False(Game.Find("box").activeSelf);

    Game.Click("wagon1");
    Assert.Equal(LanguageController.noSellS[0], Game.TextOf("box_text"));
    Assert.False(Game.Find("yes").activeSelf);
    Game.Click("ok");

    Game.Click("engine3");
    Game.Click("no");
    Assert.False(Game.Find("box").activeSelf);
    Game.Click("engine3");
    Game.Click("yes");
    Assert.Equal("Not enough money.", Game.TextOf("box_text"));
    Assert.Equal(15000, PlayerPrefs.GetInt("allmoney"));
    Assert.False(Game.Find("engine3_check").activeSelf);

    PlayerPrefs.SetString("prefs1", "{\"wagonReserve\":6,\"wagonCoupe\":4,\"currentEngine\":1,\"currentStop\":1,\"currentBrake\":1}");
    Game.Start();
    Game.Click("wagon1_buy");
    Assert.Equal(LanguageController.noBuyS[0], Game.TextOf("box_text"));
    Assert.False(Game.Find("yes").activeSelf);
  }

  /// <summary>
  /// Engine, stop and brake 2 in the save with missions 1 to 13 done complete mission 14 as soon as
  /// the game starts.
  /// </summary>
  [Fact]
  public void EngineAndBrake2WithStop2MovesMission14()
  {
    Game.Fresh();
    Game.SetMissionsDone(13);
    PlayerPrefs.SetString("prefs1", "{\"wagonReserve\":2,\"wagonCoupe\":1,\"currentEngine\":2,\"currentStop\":2,\"currentBrake\":2}");
    Game.Start();
    Assert.True(Game.Find("mission_complete").activeSelf);
    Assert.Equal("Mission 14 completed!", Game.TextOf("missionnum"));
  }
}
