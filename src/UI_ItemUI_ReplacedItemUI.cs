/*
 * Flies an icon from this panel to each board cell whose item was replaced, using two pools of
 * position tweens. OnReplacedItem is subscribed in Start to GameController's replaced-items event.
 * It takes a free tween or clones the note template, points it at the cell, and starts its
 * position and scale tweens. Update returns each icon whose object has been deactivated to the
 * free pool for reuse.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 替换item时显示的UI
/// </summary>
public class UI_ItemUI_ReplacedItemUI : MonoBehaviour
{
    /// <summary>
    /// 飞行root
    /// </summary>
    public Cyvotor_PositionTween itemsRoot;

    public Cyvotor_PositionTween itemNote;
    public UnityEngine.UI.Image getTexture;
    private List<Cyvotor_PositionTween> showTweenPosition = new List<Cyvotor_PositionTween>();
    private List<Cyvotor_PositionTween> hideTweenPosition = new List<Cyvotor_PositionTween>();


    /// <summary>
    /// 飞行开始的位置
    /// </summary>
    private Vector3 showPosition = new Vector3(-105f, 245f, 0);
    private Vector3 hidePosition = new Vector3(159f, 245f, 0);

    private bool isShow = false;


    void Start()
    {

        //添加游戏合成事件
        hideTweenPosition.Add(itemNote);
        // The template is pooled as the first free icon and starts hidden, so the first
        // replacement reuses it before any clone is made.
        itemNote.gameObject.SetActive(false);
        GameController.inter.onReplacedItems += OnReplacedItem;
        //设置位置
        itemsRoot.fromVector = showPosition;
        itemsRoot.toVector = hidePosition;
        // The root starts at the hide end of its own tween range, (159, 245, 0), with (-105, 245,
        // 0) as the show end.
        itemsRoot.transform.localPosition = hidePosition;
    }

    void Update()
    {
        if (showTweenPosition.Count > 0)
        {
            for (int i = 0; i < showTweenPosition.Count; i++)
            {
                if (!showTweenPosition[i].gameObject.activeSelf)
                {
                    Cyvotor_PositionTween tweenPosition = showTweenPosition[i];
                    // The check keeps an icon from entering the free pool twice.
                    if (!hideTweenPosition.Contains(tweenPosition))
                    {
                        hideTweenPosition.Add(tweenPosition);
                    }
                    showTweenPosition.Remove(tweenPosition);
                }
            }
        }
    }

    void OnReplacedItem(List<Lattice> replacedLattice, Item replaceItem)
    {
        for (int i = 0; i < replacedLattice.Count; i++)
        {
            Cyvotor_PositionTween tween = null;
            //获取位置
            Vector3 position = GameController.inter.GetLatticeWorldPosition(replacedLattice[i]);
            // Free icons are taken from the front of the pool. When none is left, a new clone is
            // parented under the root and later pooled like the rest instead of being destroyed.
            if (hideTweenPosition.Count > 0)
            {
                tween = hideTweenPosition[0];
                hideTweenPosition.RemoveAt(0);
            }
            else
            {
                GameObject newGo = Instantiate(itemNote.gameObject, itemsRoot.transform);
                tween = newGo.GetComponent<Cyvotor_PositionTween>();
            }
            tween.gameObject.SetActive(true);
            tween.fromVector = Vector3.zero;
            // The target is converted into the parent's local space, in which the tween moves the
            // icon, so every icon flies from the parent's origin to the replaced cell.
            tween.toVector = tween.transform.parent.InverseTransformPoint(position);
            tween.Play();
            tween.GetComponent<Cyvotor_ScaleTween>().Play();
            // When the item has no UI sprite, the icon's sprite is set to null.
            tween.GetComponent<UnityEngine.UI.Image>().sprite = replaceItem.GetUIShowSprite()?.sprite;
            showTweenPosition.Add(tween);
        }
    }
}
