/*
 * Recycles GameItem objects. AddChild reuses the first hidden item if there is one, resets its
 * transform under the new parent and calls Init, and otherwise instantiates a copy. HideObject
 * marks an item hidden and parks it at the pool's position. The pool object is created on first
 * access to inter and placed at (3000, 3000).
 */
using System.Collections.Generic;
using UnityEngine;

public class GameItemPool : MonoBehaviour
{
    static GameItemPool _inter;

    public static GameItemPool inter
    {
        get
        {
            if (_inter == null)
            {
                GameObject go = new GameObject();
                go.name = "ItemObjectMangerPool";
                _inter = go.AddComponent<GameItemPool>();
                go.transform.position = new Vector3(3000, 3000, 0);
            }
            return _inter;
        }
    }

    List<GameItem> hideItem = new List<GameItem>();
    List<GameItem> showItem = new List<GameItem>();

    void Awake()
    {
        hideItem.Clear();
        showItem.Clear();
    }

    public GameItem AddChild(GameObject parentObject, GameItem copyObject)
    {
        GameItem item = null;
        if (hideItem.Count > 0)
        {
            item = hideItem[0];
            hideItem.Remove(item);
            showItem.Add(item);
            item.isHide = false;
            item.transform.SetParent(parentObject.transform);
            item.transform.localPosition = Vector3.zero;
            item.transform.localEulerAngles = Vector3.zero;
            item.transform.localScale = Vector3.one;
            item.itemImage.enabled = false;
            item.itemImage.enabled = true;
            item.Init();
        }
        if (item == null)
        {
            // A fresh copy is not added to showItem, but HideObject still accepts it later.
            GameObject obj = Instantiate(copyObject.gameObject, parentObject.transform);
            item = obj.GetComponent<GameItem>();
        }
        return item;
    }

    public void HideObject(GameItem item)
    {
        // Items already marked hidden return here, so repeated hides add no duplicate entries.
        if (item.isHide)
        {
            return;
        }
        if (!hideItem.Contains(item))
        {
            hideItem.Add(item);
            item.isHide = true;
            item.transform.position = transform.position;
        }
        if (showItem.Contains(item))
        {
            showItem.Remove(item);
        }
    }
}
