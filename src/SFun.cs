/*
 * The name lookup searches the object and all its descendants, inactive ones included, and returns
 * the first exact match or null. The size helper returns the RectTransform's sizeDelta.
 */
using UnityEngine;

public class SFun
{
  public static GameObject getChildGameObject(GameObject fromGameObject, string withName)
  {
    foreach (Transform t in fromGameObject.transform.GetComponentsInChildren<Transform>(true))
    {
      if (t.gameObject.name == withName)
        return t.gameObject;
    }
    return null;
  }

  public static Vector2 getSizeGameObject(GameObject gameObject)
  {
    return gameObject.GetComponent<RectTransform>().sizeDelta;
  }
}
