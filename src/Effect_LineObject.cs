/*
 * Draws a two-point LineRenderer with marker objects at both ends. It hides itself 0.4 seconds
 * after the last SetLine and hands itself back to the Effect_LineEffect pool.
 */
using UnityEngine;

public class Effect_LineObject : MonoBehaviour
{
    public LineRenderer line;
    public GameObject startPoint;
    public GameObject endPoint;
    private float time;
    private float hideTime = 0.4f;
    // Use this for initialization
    void Start()
    {
        time = Time.time;
    }
    private void Update()
    {
        if (Time.time - time >= hideTime)
        {
            this.gameObject.SetActive(false);
            Effect_LineEffect.inter.HideLine(this);
        }
    }

    public void SetLine(Vector3 startPosition, Vector3 endPosition)
    {
        // Resetting time here matters because Start runs only once per component. Without it, a
        // line reused from the pool would keep its old time and hide at once.
        time = Time.time;
        line.positionCount = 2;
        line.SetPosition(0, startPosition);
        line.SetPosition(1, endPosition);
        startPoint.transform.position = startPosition;
        endPoint.transform.position = endPosition;
    }
}
