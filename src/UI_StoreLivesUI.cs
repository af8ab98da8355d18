/*
 * Lives store panel. Each frame it shows FULL or a countdown to the next life, and repaints the
 * life icons when the count changes. Its buttons buy lives for gems or grant lives after a
 * finished rewarded video.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_StoreLivesUI : UI_StoreUI
{
	[Header ("BuyBonus")]
	public BonusData buyLivesBonus = new BonusData ();
	public Text buyPrectText;
	public Text livesTimeText;
	public Image[] livesIcons;
	public Sprite livesIcon;
	public Sprite livesGrayIcon;
	public int fullLivesPrice = 100;

	[Header ("FreeBonus")]
	public BonusData freeLivesBonus = new BonusData ();

	/// <summary>
	/// Starts at -1 so the first Update differs from any non-negative lives count and repaints the
	/// icons.
	/// </summary>
	private int curLivesCount = -1;

	public override void Start ()
	{
		base.Start ();
		buyPrectText.text = "X" + fullLivesPrice;
	}

	void Update ()
	{
		string str = "FULL";
		if (PlayerDataManager.inter.lives < PlayerDataManager.maxLives)
			str = Cyvotor_GameTool.TimeString (PlayerDataManager.getLivesTime - TimeManager.inter.getLastLivesTimeSpace, 2);
		livesTimeText.text = str;

		// Icons are repainted only on change. Indices below the lives count use the full sprite
		// and the rest use the grey one, so 3 lives on 5 icons gives three full and two grey.
		if (curLivesCount != PlayerDataManager.inter.lives) {
			curLivesCount = PlayerDataManager.inter.lives;
			for(int i = 0; i < livesIcons.Length; i++)
			{
				if(i < PlayerDataManager.inter.lives)
				{
					livesIcons[i].sprite = livesIcon;
				}else
				{
					livesIcons[i].sprite = livesGrayIcon;
				}
			}
		}
	}

	public void buyLiveButton_OnClick ()
	{
		// Without enough gems, the coin store opens instead.
		if (PlayerDataManager.inter.gem >= fullLivesPrice) {
			PlayerDataManager.inter.gem -= fullLivesPrice;
			UI_StoreManagerUI.instance.GetBuyGoods (buyLivesBonus);
		} else {
			UI_StoreManagerUI.instance.Show (UI_StoreManagerUI.StoreType.Coin);
		}
	}

	public void watchVideoButton_OnClick ()
	{
		// When lives can't currently be earned by video, no video is shown.
		if (!PlayerDataManager.inter.canGetLivesForVideo) {
			return;
		}
		Cyvotor_GoogleMobileAd.ShowVideo (RewardVideoEvent);
	}

	void RewardVideoEvent (Cyvotor_GoogleMobileAd.VideoShowResult showResult)
	{
		if (showResult == Cyvotor_GoogleMobileAd.VideoShowResult.Finished) {
			PlayerDataManager.inter.GetLivesForVideo ();
			// Shows the popup with freeLivesBonus and then closes this panel; other video results
			// do nothing.
			UI_StoreUI_SuccessfulPurchaseUI.inter.OnSuccessfulPurchase (freeLivesBonus);
			Hide ();
		}
	}
}
