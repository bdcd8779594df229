// Stand-in for the AdMob ads plug-in: shows no ads, keeps and logs whether ads would show.
using UnityEngine;

public class AdMob
{
  public bool showAds;

  public void Init(bool showAds)
  {
    this.showAds = showAds;
    Debug.Log("AdMob: ads " + (showAds ? "on" : "off"));
  }
}
