/*
 * Gives each subclass T a lazily resolved static instance: the getter searches the scene for an
 * existing T and, if none is found, creates a new GameObject carrying T; the cached reference is
 * cleared on application quit.
 */
using UnityEngine;
using Utilities;

public abstract class MonoSingleton<T> : EMonoBehaviour where T : MonoSingleton<T>
{
    private static T _instance;
    public static bool hasInstance = false;
    public static T instance {
        get {
            if(_instance == null) {
                _instance = (UnityEngine.Object.FindObjectOfType(typeof(T)) as T);
            }
            if(_instance == null) {
                _instance = new GameObject("Temp Instance of " + typeof(T).ToString(), typeof(T)).GetComponent<T>();
            }
            hasInstance = true;
            return _instance;
        }
    }
    private void OnApplicationQuit() {
        _instance = null;
    }
}
