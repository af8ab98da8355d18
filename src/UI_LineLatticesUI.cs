using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 连线显示UI
/// </summary>
public class UI_LineLatticesUI : MonoBehaviour
{
    public LineRenderer lineRender;
    /// <summary>
    /// 点prefab
    /// </summary>
    public Image point;

    /// <summary>
    /// 连线个数标签
    /// </summary>
    private Text lineCountText;
    /// <summary>
    /// 点显示队列
    /// </summary>
    private List<Image> showPoint = new List<Image>();
    /// <summary>
    /// 点隐藏队列
    /// </summary>
    private List<Image> hidePoint = new List<Image>();
    /// <summary>
    /// 将被改变的时候需要重绘
    /// </summary>
    private int latticeCount = 0;


    void Start()
    {
        // The template becomes the first pooled point and stays hidden until it is handed out.
        hidePoint.Add(point);
        point.gameObject.SetActive(false);
        //设置位置
        transform.localPosition = GameController.UIRootPosition;
        HideLine();
    }

    void Update()
    {
        // The line is redrawn only when the lattice count changes; a same-length path with
        // different cells is not redrawn.
        if (latticeCount != GameController.inter.getLineLattices.Count)
        {
            latticeCount = GameController.inter.getLineLattices.Count;
            DrawLine(GameController.inter.getLineLattices);
        }
    }

    /// <summary>
    /// 隐藏线
    /// </summary>
    void HideLine()
    {
        lineRender.gameObject.SetActive(false);
    }

    /// <summary>
    /// 绘制线
    /// </summary>
    /// <param name="lineNotes"></param>
    public void DrawLine(List<Lattice> lineNotes)
    {
        //隐藏多余的点
        HidePoint(lineNotes.Count - 1);
        // Points beyond the new last index go back to the pool; an empty line hides them all, its
        // count label and the renderer.
        if (lineNotes.Count > 0)
        {
            lineRender.gameObject.SetActive(true);
            lineRender.positionCount = lineNotes.Count;
            for (int i = 0; i < lineNotes.Count; i++)
            {
                Vector3 position = GameController.inter.GetLatticeWorldPosition(lineNotes[i]);
                lineRender.SetPosition(i, position);
                // Only indexes past the points already shown get a new point, so existing points
                // keep their positions.
                if (i >= showPoint.Count)
                {
                    Image p = GetPoint();
                    p.transform.position = position;
                }
            }
            //显示文本
            if (lineCountText == null)
            {
                // The first draw of a line creates the count label; later draws move and update the
                // same label.
                lineCountText = GameHUD.instance.Show(lineNotes.Count.ToString(), GameController.inter.GetLatticeLocalPosition(lineNotes[lineNotes.Count - 1]));
            }
            else
            {
                GameHUD.instance.LabelShow(lineNotes.Count.ToString(), GameController.inter.GetLatticeLocalPosition(lineNotes[lineNotes.Count - 1]), lineCountText);
            }
        }
        else
        {
            if (lineCountText != null)
            {
                // A stopped tween is how GameHUD knows to hide the label and pool it again.
                lineCountText.GetComponent<Cyvotor_ScaleTween>().enabled = false;
                lineCountText = null;
            }
            HideLine();
        }
    }

    /// <summary>
    /// 获取点
    /// </summary>
    /// <returns></returns>
    private Image GetPoint()
    {
        // When the pool is empty a new point is cloned under the renderer and pooled first, so one
        // path handles both cases.
        if (hidePoint.Count <= 0)
        {
            GameObject go = Instantiate(point.gameObject, lineRender.transform);
            Image image = go.GetComponent<Image>();
            hidePoint.Add(image);
            go.SetActive(false);
        }
        Image result = hidePoint[hidePoint.Count - 1];
        hidePoint.Remove(result);
        showPoint.Add(result);
        result.gameObject.SetActive(true);
        return result;
    }

    /// <summary>
    /// 隐藏所有点，通过id
    /// </summary>
    /// <param name="id"></param>
    private void HidePoint(int id)
    {
        // A negative id, from an empty path, hides every point.
        if (id < 0)
        {
            id = 0;
        }
        // Removing at the same index drops every point from id to the end; a path of 3 cells hides
        // points from index 2 onward.
        while (id < showPoint.Count)
        {
            Image image = showPoint[id];
            image.gameObject.SetActive(false);
            hidePoint.Add(image);
            showPoint.RemoveAt(id);
        }
    }

}
