/*
 * Each frame, tints an Image with the RGB of the parent game item's current expand item while
 * keeping the Image's own alpha; nothing changes while either is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorSameToItemColor : MonoBehaviour {

    public Image uiTexture;
    GameItem gameItem;
	void Start () {
        gameItem = GetComponentInParent<GameItem>();
	}
	
	// Update is called once per frame
	void Update () {
        if (gameItem!=null)
        {
            var expandItem = gameItem.getExpandMatch.curExpandItem;
            if (expandItem!=null)
            {
                Color color =  expandItem.itemColor;
                uiTexture.color = new Color(color.r, color.g, color.b, uiTexture.color.a);
            }
        }

    }
}
