using UnityEngine;

/// <summary>
/// One object of T in the scene; Instance is set when that object wakes.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance;

    protected virtual void Awake()
    {
        Instance = this as T;
    }
}
