/*
 * Base for a store panel. At start it hides itself, fills each slot from the GoodsListSetting, and
 * wires every filled slot's pay button to UI_StoreManagerUI. It can also grey out or restore all
 * slots while a purchase is pending.
 */
using UnityEngine;

public class UI_StoreUI : MonoBehaviour
{
	public GoodsListSetting goods;
	public UI_StoreGoodsUI[] goodsItems;
	public bool isGrayUI;

	public virtual void Start ()
	{
		gameObject.SetActive (false);
		// With no goods list, the slots keep their scene state.
		if (goods == null)
			return;
		for (int i = 0; i < goodsItems.Length; i++) {
			UI_StoreGoodsUI goodsUI = goodsItems [i];
			if (goodsUI != null) {
				// Slot i shows goods entry i; a slot with no entry is hidden.
				if (goods.GetGoods (i) != null) {
					goodsUI.SetData (goods.GetGoods (i));
					goodsUI.payButton.SetNewListener (UI_StoreManagerUI.instance.BuyButton_OnClick);
					goodsUI.gameObject.SetActive (true);
				} else {
					goodsUI.gameObject.SetActive (false);
				}
			}
		}
	}

	public void Show ()
	{
		GetComponent<Ricimi.Popup> ().Open ();
	}

	public void Hide ()
	{
		GetComponent<Ricimi.Popup> ().Close ();
	}

	public virtual void SetGoodsGrayShader ()
	{
		isGrayUI = true;
		// Every entry of goodsItems must be assigned here, since these loops make no null check.
		for (int i = 0; i < goodsItems.Length; i++) {
			goodsItems [i].GetComponent<GUI_Materials> ().SetGrayShader ();
			goodsItems [i].payButton.SetGrayShader ();
		}
	}

	public virtual void CancelGoodsGrayShader ()
	{
		isGrayUI = false;
		for (int i = 0; i < goodsItems.Length; i++) {
			goodsItems [i].GetComponent<GUI_Materials> ().CancelGrayShader ();
			goodsItems [i].payButton.CancelGrayShader ();
		}
	}
}
