// Stand-in for the Amplitude analytics SDK: logEvent writes the event to the log instead of sending it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Amplitude
{
  public static Amplitude Instance = new Amplitude();

  public void logEvent(string eventName, IDictionary<string, object> properties)
  {
    Debug.Log("Amplitude: " + eventName + " " + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)));
  }
}
