/*
 * Fills a pop-item progress panel: SetItemIcon clones the icon template once per sprite under the
 * icon root, and SetTotalValue writes the total text and the slider position.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_GameUI_PopItemTotalUI : MonoBehaviour
{

    public Transform itemIconRoot;
    public Slider itemTotalBar;
    public Text itemTotalLabel;
    public Image itemIcon;

    public void SetItemIcon(ItemSprite[] textures)
    {
        for (int i = 0; i < textures.Length; i++)
        {
            // Each call adds new clones and keeps the earlier ones; a null entry gives an icon
            // with no sprite.
            Image image = Instantiate(itemIcon, itemIconRoot);
            image.sprite = textures[i]?.sprite;
        }
    }



    /// <summary>
    /// 设置总量值
    /// </summary>
    /// <param name="totalStr">显示的字符串</param>
    /// <param name="barValue">Slider[0-1]</param>
    public void SetTotalValue(string totalStr, float barValue)
    {

        itemTotalLabel.text = totalStr;
        itemTotalBar.value = barValue;
    }


}
