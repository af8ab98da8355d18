/*
 * Holds hand-placed path points for one map section of the level-select screen and answers where
 * the icon of a given level sits. The object switches itself off in Awake, so it serves as data
 * that the level-select UI reads. In the editor its path is drawn as a magenta gizmo when it has
 * more than one point.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_GameLevelLineInfo : MonoBehaviour
{
	[HideInInspector]
	[SerializeField]
	private GameLevelManager m_levelManager;

	[HideInInspector]
	[SerializeField]
	private int m_levelGroupID;

	[HideInInspector]
	[SerializeField]
	private List<Vector3> m_linePoints = new List<Vector3>();

	[HideInInspector]
	[SerializeField]
	private List<LinePointData> m_levelPoints = new List<LinePointData>();

	[HideInInspector]
	[SerializeField]
	private bool m_autoArray = true;

	[System.Serializable]
	public class LinePointData
	{
		[HideInInspector]
		[SerializeField]
		private int m_count;

		[HideInInspector]
		[SerializeField]
		private List<Vector3> m_points = new List<Vector3>();

		public int pointCount
		{
			get
			{
				return m_points.Count;
			}
		}

		public Vector3 GetPoint(int index)
		{
			if (index < pointCount)
			{
				return m_points[index];
			}
			return Vector3.zero;
		}
	}

	public List<Vector3> linePoints
	{
		get
		{
			return m_linePoints;
		}
	}

	public List<LinePointData> levelPoints
	{
		get
		{
			return m_levelPoints;
		}
	}

	public GameLevelManager levelManager
	{
		get
		{
			return m_levelManager;
		}
	}

	public int levelGroupID
	{
		get
		{
			return m_levelGroupID;
		}
	}

	public bool autoArray
	{
		get
		{
			return m_autoArray;
		}
	}

	private void Awake()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Picks the first point set whose size equals levelCount and returns its point at id. For
	/// example, with sets of 10 and 12 points, (12, 3) gives the fourth point of the 12-point set,
	/// while (12, 12) or (11, 0) give Vector3.zero.
	/// </summary>
	public Vector3 GetPoint(int levelCount, int id)
	{
		for (int i = 0; i < levelPoints.Count; i++)
		{
			if (m_levelPoints[i].pointCount == levelCount)
			{
				LinePointData linePointData = m_levelPoints[i];
				if (id < linePointData.pointCount)
				{
					return linePointData.GetPoint(id);
				}
				break;
			}
		}
		return Vector3.zero;
	}

	private void OnDrawGizmos()
	{
		if (linePoints.Count > 1)
		{
			iTween.DrawPath(linePoints.ToArray(), Color.magenta);
		}
	}
}
