/*
 * Shows the public number in the Text on the same object, rewriting it on each Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class Counter : MonoBehaviour
{
  public int number;

  private void Update()
  {
    GetComponent<Text>().text = number.ToString();
  }
}
