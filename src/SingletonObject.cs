/*
 * Gives any component type a single reachable instance. The constructor records the newest
 * instance, and Instance adds one to a shared GameObject when none is live. SingletonManager
 * lazily creates that GameObject and keeps it across scene loads.
 */
using UnityEngine;
using System.Collections;

public class Singleton<T> : MonoBehaviour where T : class
{
    protected static T _instance;

    public Singleton()
    {
        Singleton<T>._instance = this as T;
    }

    public static T Instance
    {
        get
        {
            // The cast to MonoBehaviour makes Unity's overloaded == treat a destroyed component as
            // null, so a fresh one is created.
            if ((Singleton<T>._instance as MonoBehaviour) == null)
            {
                Singleton<T>._instance = SingletonManager.gameObject.AddComponent(typeof(T)) as T;
            }
            return Singleton<T>._instance;
        }
    }

    public static void Instantiate()
    {
        Singleton<T>._instance = Instance;
    }

    /// <summary>
    /// The action runs only after the coroutine finishes. Both run on this component, so disabling
    /// or destroying it stops them.
    /// </summary>
    public void ExecuteAfterCoroutine(IEnumerator coroutine, System.Action action)
    {
        StartCoroutine(ExecuteAfterCoroutineActual(coroutine, action));
    }

    public IEnumerator ExecuteAfterCoroutineActual(IEnumerator coroutine, System.Action action)
    {
        yield return StartCoroutine(coroutine);

        action();
    }
}

public class SingletonManager
{
    private static GameObject _gameObject = null;

    public static GameObject gameObject
    {
        get
        {
            if (_gameObject == null)
            {
                // Created on first access and marked DontDestroyOnLoad, so components added here
                // survive scene changes.
                _gameObject = new GameObject("-SingletonManager");
                GameObject.DontDestroyOnLoad(_gameObject);
            }
            return _gameObject;
        }
    }
}
