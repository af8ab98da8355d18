/*
 * Shows one wheel slot's icon and its count text, as set by SetUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_SpinWheelUI_ItemUI : MonoBehaviour
{
	public Image itemImage;
	public Text itemCount;

	public void SetUI (Sprite itemSprite, string itemStr)
	{
		itemImage.sprite = itemSprite;
		itemCount.text = itemStr;
	}
}
