/// <summary>
/// Groups the enums that choose a message-box action, a shop product, a purchase outcome and a
/// mission popup.
/// </summary>
public class Enums
{
  public enum ShowBox { SellWagon, BuyEngine, BuyStop, BuyWagon, BuyBrake, ShowMission }

  public enum BuyProduct { NoAds, Money50K, Money250K, Money1000K, TrainEngine, TrainStop, TrainBrake, TrainWagon }

  public enum BuyState { Buy, Nomoney }

  public enum ScreenState { MissionComplete, MissionNext }
}
