/*
 * Declares empty Start and Update methods, so the component adds no runtime behavior.
 */
using UnityEngine;

public class Cyvotor_AudioQueue : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }


}
