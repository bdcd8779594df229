// Stand-in for the app store's in-app purchases: takes no payment, so every purchase answers unpaid.
// Only a test's own call sets paid; a paid purchase is remembered as owned for the restore.
using System.Collections.Generic;

public static class AppStore
{
  public static bool paid;
  public static readonly HashSet<string> owned = new HashSet<string>();

  public static bool Buy(string product)
  {
    if (paid)
      owned.Add(product);
    return paid;
  }

  public static bool Owns(string product)
  {
    return owned.Contains(product);
  }
}
