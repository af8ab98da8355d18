/*
 * Holds a static T that stays unset until SetInstance is called, usually by the owner itself.
 */
using UnityEngine;


public class Cyvotor_SingletonObject<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T instance
    {
        get
        {
            return _instance;
        }
    }
    public void SetInstance(T setI)
    {
        _instance = setI;
    }
}
