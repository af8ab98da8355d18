/*
 * Sets the render queue of this object's shared material when it wakes, in edit mode as well as
 * play mode. With runOnlyOnce set, it disables itself on its first Update in play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SZUIRenderQueue : MonoBehaviour
{
    public bool runOnlyOnce;
    public int renderQueue = 3000;

    // Use this for initialization
    void Awake()
    {
        SetQueue(renderQueue);
    }

    // Update is called once per frame
    void Update()
    {
        if (runOnlyOnce && Application.isPlaying) { this.enabled = false; }
    }

    public void SetQueue(int queue)
    {
        if (GetComponent<Renderer>() == null) return;
        if (GetComponent<Renderer>().sharedMaterial == null) return;
        // sharedMaterial is the material asset, so every renderer that uses it gets the new queue,
        // such as 3000.
        GetComponent<Renderer>().sharedMaterial.renderQueue = queue;
    }
}
