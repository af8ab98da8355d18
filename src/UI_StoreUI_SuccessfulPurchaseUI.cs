/*
 * Popup that reports a purchase result, reached through the static inter set in Awake. Both report
 * methods pick the success or failure panel, set the icon and call Show, which restarts a
 * 2.5-second timer. Update hides the popup when the timer runs out. Hide deactivates the object,
 * so Update stops running until the next Show.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_StoreUI_SuccessfulPurchaseUI : MonoBehaviour
{
	private static UI_StoreUI_SuccessfulPurchaseUI _inter;

	public static UI_StoreUI_SuccessfulPurchaseUI inter {
		get {
			return _inter;
		}
	}

	public GameObject background;
	public Cyvotor_ScaleTween goodsTween;
	public Image goodsTexture;
	public Text getCount;
	public GameObject successfulUI;
	public GameObject failedUI;

	bool isShow;
	float time;

	public void OnSuccessfulPurchase (BonusData bonus)
	{
		successfulUI.SetActive (true);
		failedUI.SetActive (false);
		
		goodsTexture.sprite = bonus.getIcon;
		getCount.text = bonus.count.ToString ();

		Show ();
	}

	public void OnPurchaseFailed (StoreGoods goods)
	{
		successfulUI.SetActive (false);
		failedUI.SetActive (true);
		// On failure the count text keeps its previous value and the pay item's icon is shown.
		goodsTexture.sprite = goods.payItemIcon;

		Show ();
	}

	void Awake ()
	{
		_inter = this;
	}

	void Start ()
	{
		// Awake has already set inter, which the static Hide relies on.
		Hide ();
	}

	void Update ()
	{
		// Uses scaled Time.time, so while timeScale is zero the popup does not close on its own.
		if (isShow && Time.time - time > 2.5f) {
			Hide ();
		}
	}

	public static void Show ()
	{
		inter.gameObject.SetActive (true);
		inter.time = Time.time;
		inter.isShow = true;
		inter.background.SetActive (true);
		inter.goodsTween.Play ();
	}

	public static void Hide ()
	{
		inter.isShow = false;
		inter.background.SetActive (false);
		inter.gameObject.SetActive (false);
	}
}
