/*
 * Exposes the most recently awakened instance of T as T.get, which is null before any Awake.
 */
using UnityEngine;

public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T get { get; private set; }

    protected void Awake()
    {
        get = this as T;
    }
}
