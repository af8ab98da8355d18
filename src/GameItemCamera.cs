/*
 * Switches the depth of the required Camera between two inspector values. Cameras with a higher
 * depth render later, so HighDepth draws the item camera over cameras of lower depth, and
 * StandardDepth returns it to its usual order.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class GameItemCamera : Cyvotor_ComponentSingletonObject<GameItemCamera>
{
    private Camera m_camera;
    private Cyvotor_TweenRuntime m_tween;

	public int standardDepth = 1;
	public int highDepth = 4;

    /// <summary>
    /// The camera is fetched lazily here, so StandardDepth or HighDepth also work if called before
    /// Start has cached it.
    /// </summary>
    public Camera itemCamera
    {
        get
        {
            if (m_camera == null)
            {
                m_camera = GetComponent<Camera>();
            }
            return m_camera;
        }
    }

    void Start()
    {
        m_camera = GetComponent<Camera>();
    }

    void OnGameStatusChange(GameStatus status)
    {
        switch (status)
        {
            case GameStatus.StartGame:
                {
                    break;
                }
        }
    }

	public void StandardDepth()
	{
        itemCamera.depth = standardDepth;
	}

	public void HighDepth()
	{
        itemCamera.depth = highDepth;
	}
}
