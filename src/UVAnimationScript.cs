/*
 * Shows one tile of a countX by countY texture grid at a time, advancing a tile every scrollSpeed
 * seconds along a row, then up a row, and wrapping to the first tile.
 */
using UnityEngine;

public class UVAnimationScript : MonoBehaviour
{
    private float lastFrameTime;
    /// <summary>
    /// Seconds per tile; larger values animate slower.
    /// </summary>
    public float scrollSpeed = 5;
    private float offsetX;
    private float offsetY;

    public int countX = 4;
    public int countY = 4;

    Vector2 singleTexSize;

    // Use this for initialization
    void Start()
    {
        // With 4 by 4, each tile spans 0.25 by 0.25 in UV space.
        singleTexSize = new Vector2(1f / countX, 1f / countY);
        GetComponent<Renderer>().material.mainTextureScale = singleTexSize;
    }

    // Update is called once per frame
    void Update()
    {

        if (Time.time - lastFrameTime > scrollSpeed)
        {
            lastFrameTime = Time.time;

            offsetX += 1f / countX;
            // With countX 4, offsetX steps 0.25, 0.5, 0.75, then 1.0 exceeds 0.75 and wraps to 0.
            if (offsetX > 1f - 1f / countX)
            {
                offsetX = 0;
                offsetY += 1f / countY;
            }

            if (offsetY > 1f - 1f / countY)
            {
                offsetX = 0;
                offsetY = 0;
            }

            GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(offsetX, offsetY));
        }
    }
}
