/*
 * Gives each subclass a static Instance. It is the last instance whose base Awake ran, else one
 * found in the scene, else a new component on a fresh GameObject.
 */
using UnityEngine;

public class Singelton<T> : MonoBehaviour where T : Component
{
  private static T instance;

  public static T Instance
  {
    get
    {
      if (instance == null)
      {
        instance = FindObjectOfType<T>();
        if (instance == null)
        {
          instance = new GameObject().AddComponent<T>();
        }
      }

      return instance;
    }
  }

  protected virtual void Awake()
  {
    instance = this as T;
  }
}
