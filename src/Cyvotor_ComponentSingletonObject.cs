/*
 * Keeps one static instance per closed type T, set from Awake, so a scene object can be reached as
 * T.instance. Show and Hide switch that stored instance's GameObject rather than the caller's.
 */
using UnityEngine;

/// <summary>
/// 挂载物件，唤醒时自动挂载
/// </summary>
/// <typeparam name="T"></typeparam>
public class Cyvotor_ComponentSingletonObject<T> : MonoBehaviour where T : MonoBehaviour
{
    /// <summary>
    /// Static fields in a generic class are separate for each T. A second object of the same T
    /// replaces the first when it wakes.
    /// </summary>
    private static MonoBehaviour _instance = null;

    public static T instance
    {
        get
        {
            return (T)_instance;
        }
    }

    private void Awake()
    {
        SetInstance(this);
    }

    public void SetInstance(MonoBehaviour setI)
    {
        _instance = setI;
    }

    public virtual void Show()
    {
        _instance.gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        _instance.gameObject.SetActive(false);
    }
}
