/*
 * Declares an empty MonoBehaviour that adds no behavior.
 */
using UnityEngine;

public class Cyvotor_GoogleAnalytics : MonoBehaviour {
    
}
