/*
 * Binds one store offer to its slot widgets. SetData keeps the StoreGoods, which UI_StoreManagerUI
 * reads through getCurGoods when the slot's pay button is pressed. It also fills whichever labels
 * and icons are assigned, skipping any left null.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI_StoreUI fetches this component on each slot to grey it out while a purchase is pending.
/// </summary>
[RequireComponent(typeof(GUI_Materials))]
public class UI_StoreGoodsUI : MonoBehaviour
{

	public Image goodsIcon;
	public Text getCountLabel;
	public Text goodsNameText;
	public Text payCountLabel;
	public Image payIcon;
	public GUI_Button payButton;
	private StoreGoods curGoods;
	public StoreGoods getCurGoods {
		get {
			return curGoods;
		}
	}
	private GUI_Materials guiMaterials;

	// Use this for initialization
	void Start ()
	{
		guiMaterials = GetComponent<GUI_Materials> ();
	}

	public void SetData (StoreGoods storeGoods)
	{
		curGoods = storeGoods;

		BonusData bonusData = storeGoods.firstBonus;
		// The icon and amount are set only when the offer has a first bonus.
		if (bonusData != null) {
			if (goodsIcon != null) {
				goodsIcon.sprite = storeGoods.icon;
			}
			if (getCountLabel != null) {
				getCountLabel.text = bonusData.count.ToString ();
			}
		}

		if (goodsNameText != null) {
			goodsNameText.text = storeGoods.itemName;

			// A language entry, when present, overrides the name's font size.
			Cyvotor_Language lanuage = storeGoods.getLanguage;
			if (lanuage != null) {
				goodsNameText.fontSize = lanuage.fontSize;
			}
		}

		// Real-money offers show the price text centred with no currency icon. Other pay types
		// shift the amount 30 units right to leave room for the icon.
		if (storeGoods.payType == BonusType.Money) {
			if (payCountLabel != null) {
				payCountLabel.text = storeGoods.moneyText;
				payCountLabel.transform.localPosition = Vector3.zero;
			}
			if (payIcon != null) {
				payIcon.gameObject.SetActive (false);
			}
		} else {
			if (payCountLabel != null) {
				payCountLabel.text = storeGoods.payCount.ToString ();
				payCountLabel.transform.localPosition = new Vector3 (30, 0, 0);
			}
			if (payIcon != null) {
				payIcon.gameObject.SetActive (true);
			}
		}

		if (payIcon != null) {
			payIcon.sprite = storeGoods.payItemIcon;
		}
	}
}
