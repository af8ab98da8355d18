/*
 * Each frame, copies the UI sprite of the parent game item's current expand item onto an Image,
 * clearing it when no sprite is supplied; nothing changes while either is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowCurExpandItem : MonoBehaviour {

    public Image image;
    GameItem gameItem;
    void Start()
    {
        gameItem = GetComponentInParent<GameItem>();
    }
	void Update () {

        if (gameItem!=null )
        {
            var expandItem = gameItem.getExpandMatch.curExpandItem;
            if (expandItem !=null  && image !=null )
            {
                var sprite = expandItem.GetUIShowSprite();
                image.sprite = sprite == null ? null:  sprite.sprite;
            }
        }
	}
}
