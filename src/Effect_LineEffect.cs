/*
 * Pools short-lived line effects drawn between two points. At Start the scene template lineObject
 * is hidden and becomes the first pooled object. DrawLine takes the first hidden object or clones
 * the template under this transform, positions it and tracks it as shown, and HideLine puts it
 * back in the pool. inter is set in Awake, so other objects can reach this component only after it
 * has awoken.
 */
using System.Collections.Generic;
using UnityEngine;

public class Effect_LineEffect : MonoBehaviour
{
    private static Effect_LineEffect _inter;
    public static Effect_LineEffect inter
    {
        get { return _inter; }
    }
    public Effect_LineObject lineObject;

    private List<Effect_LineObject> hideLineObjects = new List<Effect_LineObject>();
    private List<Effect_LineObject> showLineObjects = new List<Effect_LineObject>();
    private void Awake()
    {
        _inter = this;
    }
    // Use this for initialization
    void Start ()
    {
        lineObject.gameObject.SetActive(false);
        hideLineObjects.Add(lineObject);
    }

    /// <summary>
    /// 畫線
    /// </summary>
    public Effect_LineObject DrawLine(Vector3 startPosition, Vector3 endPosition)
    {
        Effect_LineObject showLine = null;
        // A pooled object is re-enabled before SetLine, so its Update runs again and its timer
        // restarts.
        if (hideLineObjects.Count > 0)
        {
            showLine = hideLineObjects[0];
            showLine.gameObject.SetActive(true);
            hideLineObjects.Remove(showLine);
        }
        if (showLine == null)
        {
            // The pool is empty only when every line is on screen, and then the template is
            // cloned, so the pool grows to the largest number of lines shown at once.
            GameObject desClone = Instantiate(lineObject.gameObject, this.transform);
            showLine = desClone.GetComponent<Effect_LineObject>();
        }
        showLineObjects.Add(showLine);
        showLine.SetLine(startPosition, endPosition);
        return showLine;
    }

    /// <summary>
    /// 隱藏線段
    /// </summary>
    public void HideLine(Effect_LineObject hideObject)
    {
        if (hideObject == null) return;
        // An object already in the pool is ignored, so hiding a line twice does not add it twice.
        // A null argument is ignored too.
        if (!hideLineObjects.Contains(hideObject))
        {
            hideObject.gameObject.SetActive(false);
            hideLineObjects.Add(hideObject);
            if (showLineObjects.Contains(hideObject))
            { showLineObjects.Remove(hideObject); }
        }
    }
}
