/*
 * Handles purchases for the coin, booster and lives panels. Gem-priced goods are paid for and
 * granted at once. Real-money goods go through Cyvotor_GameIAP, which reports back through Buyed;
 * meanwhile the current panel is greyed and a loading overlay is shown. currentStore, set only by
 * Show(StoreType) and starting as Coin, decides which panel is greyed or restored.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_StoreManagerUI : Cyvotor_ComponentSingletonObject<UI_StoreManagerUI>
{
	public enum StoreType
	{
		Coin,
		Booster,
		Lives
	}

	public UI_StoreUI coinStore;
	public UI_StoreUI boosterStore;
	public UI_StoreUI livesStore;
	public GameObject loadAppStoreUI;

	private StoreType currentStore;

	void Start ()
	{
		loadAppStoreUI.SetActive (false);
	}

	public void BuyButton_OnClick (GameObject go)
	{
		// The clicked button sits under its slot, so the slot's StoreGoods is found by searching
		// the button's parents.
		UI_StoreGoodsUI ui_StoreGoods = go.transform.GetComponentInParent<UI_StoreGoodsUI> ();
		DoBuyGoods (ui_StoreGoods.getCurGoods);
	}

	public void DoBuyGoods (StoreGoods goods)
	{
		switch (goods.payType) {
		case BonusType.Gem:

			if (PlayerDataManager.inter.gem >= goods.payCount) {
				// Gems are saved before the bonuses are granted, and each grant in GetBuyGoods
				// saves again.
				PlayerDataManager.inter.gem -= (int)goods.payCount;
			    PlayerDataManager.inter.Save();
				GetBuyGoods (goods.bonus);
			} else {
				CancelGoodsGrayShader ();
				UI_AlertUI.instance.Show (UI_AlertUI.AlertType.NoCoin, ShowCoinStroeUI); //提示金币不足或者钻石不足
			}
			break;

		case BonusType.Money:
			bool isPurchased = Cyvotor_GameIAP.BuyItem (goods, Buyed);
			// The panel greys out and the overlay appears only once a purchase has started; Buyed
			// undoes both.
			if (isPurchased) {
				SetGoodsGrayShader ();
				loadAppStoreUI.SetActive (true);
			}
			
			break;
		}
	}

	/// <summary>
	/// Opens the coin panel directly, which leaves currentStore unchanged.
	/// </summary>
	void ShowCoinStroeUI ()
	{
		coinStore.Show ();
	}

	public void Buyed (StoreGoods goods, bool isPurchased)
	{
		if (isPurchased) {
			// Every bonus of the goods is granted, but the success popup shows only firstBonus.
			for (int i = 0; i < goods.bonus.Count; i++) {
				PlayerDataManager.inter.GetGameBonus (goods.bonus [i]);
			}
			UI_StoreUI_SuccessfulPurchaseUI.inter.OnSuccessfulPurchase (goods.firstBonus);
		} else {
			UI_StoreUI_SuccessfulPurchaseUI.inter.OnPurchaseFailed (goods);
		}

		loadAppStoreUI.SetActive (false);

		CancelGoodsGrayShader ();
	}

	public void GetBuyGoods (List<BonusData> bonus)
	{
		// Each bonus shows the popup again, so the last one in the list is what stays visible.
		foreach(BonusData bd in bonus)
		{
			GetBuyGoods(bd);
		}
	}

	public void GetBuyGoods (BonusData bonus)
	{
		PlayerDataManager.inter.GetGameBonus (bonus);
		PlayerDataManager.inter.Save();
		UI_StoreUI_SuccessfulPurchaseUI.inter.OnSuccessfulPurchase (bonus);
		CancelGoodsGrayShader ();
	}

	public void Show (StoreType thisType)
	{
		switch (thisType) {
		case StoreType.Coin:
			coinStore.Show ();
			break;

		case StoreType.Booster:
			boosterStore.Show ();
			break;

		case StoreType.Lives:
			livesStore.Show ();
			break;
		}
		// Recorded after opening, so later grey-out and restore calls target this panel.
		currentStore = thisType;
	}

	public void SetGoodsGrayShader ()
	{
		switch (currentStore) {
		case StoreType.Coin:
			coinStore.SetGoodsGrayShader ();
			break;
		
		case StoreType.Booster:
			boosterStore.SetGoodsGrayShader ();
			break;
		
		case StoreType.Lives:
			livesStore.SetGoodsGrayShader ();
			break;
		}
	}

	public void CancelGoodsGrayShader ()
	{
		switch (currentStore) {
		case StoreType.Coin:
			coinStore.CancelGoodsGrayShader ();
			break;

		case StoreType.Booster:
			boosterStore.CancelGoodsGrayShader ();
			break;

		case StoreType.Lives:
			livesStore.CancelGoodsGrayShader ();
			break;
		}
	}
}
