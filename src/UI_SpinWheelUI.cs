/*
 * Runs a prize wheel as a per-frame state machine. A click in Wait state pays for a spin in one of
 * three ways: a free spin count, a rewarded video or gems. The click picks the winning slot by
 * weighted chance up front. Update then accelerates, spins and slows the wheel so it stops on that
 * slot. Show fills the eight slots with a random draw from bonusData into the static curBonusData,
 * whose index order must match both the child item widgets and the slot angles. When the wheel
 * stops, the prize is granted and shown, and the wheel returns to Wait once the prize panel has
 * been deactivated.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Ricimi;

public class UI_SpinWheelUI : Cyvotor_ComponentSingletonObject<UI_SpinWheelUI>
{
	[System.Serializable]
	public class SpinWheelAudioSetting
	{
		public AudioClip getBonusAudio;
		public AudioClip wheelingAudio;
		public AudioClip spinButtonAudio;
		public AudioClip buySpinAudio;
		public AudioClip buySpinErrorAudio;
	}

	public enum SpinWheelStatus
	{
		Wait,
		Accelerate,
		Spin,
		SlowDown,
		Bonus
	}
	public int spinPrice = 10;

	public List<GameBonusData> bonusData = new List<GameBonusData>();
	/// <summary>
	/// Static, so every instance shares it; index i is both the prize shown by child item i and the
	/// slot at i * 45 degrees that SlowDown steers to.
	/// </summary>
	public static List<GameBonusData> curBonusData = new List<GameBonusData>();
	public SpinWheelStatus status;

	public GameObject spinButton_SpinUI;
	public GameObject spinButton_VideoUI;
	public GameObject spinButton_BuySpinUI;

	public Text spinPriceText;
	public Text countText;

	public SpinWheelAudioSetting audioSetting = new SpinWheelAudioSetting();

	public Transform wheel;
	/// <summary>
	/// Index into curBonusData, chosen by DoSpinWheel before the wheel starts moving; the stop
	/// angle is derived from it.
	/// </summary>
	int bonusItemID;
	float speed;
	float angle;
	/// <summary>
	/// Deceleration in degrees per second squared, recomputed on every SlowDown frame.
	/// </summary>
	float a;
	float targetAngle;

	UI_SpinWheelUI_ItemUI[] items;

	public Transform bonusUI;
	public Image bonusImage;
	public Text bonusText;

	void Start ()
	{
		Hide ();
		// Show assigns result[i] to items[i], so there must be no more than eight of these
		// children.
		items = this.GetComponentsInChildren<UI_SpinWheelUI_ItemUI> ();
		bonusUI.gameObject.SetActive (false);

		spinPriceText.text = spinPrice.ToString ();
	}

	void SetStatus (SpinWheelStatus setStatus)
	{
		status = setStatus;
		switch (setStatus) {
		case SpinWheelStatus.Wait:
			break;
		case SpinWheelStatus.Accelerate:
			break;
		case SpinWheelStatus.Spin:
			break;
		case SpinWheelStatus.SlowDown:
			// Each slot is 45 degrees. Spin enters here with angle clamped to 1800, so for slot 2
			// the target is 90 + 1800 + 1080 plus an offset in [-18, 18), about 2970. That is
			// three more turns, landing inside the slot's width.
			targetAngle = bonusItemID * (360 / 8) + ((int)(angle / 360) * 360) + 360 * 3 + Random.Range (-18, 18);
			break;
		case SpinWheelStatus.Bonus:
			bonusUI.gameObject.SetActive (true);
			bonusUI.GetComponent<Cyvotor_TweenRuntime> ().Play ();
			// Uses the index picked in DoSpinWheel, so the granted prize matches the slot the
			// wheel was steered to.
			GameBonusData bonusData = curBonusData [bonusItemID];
			bonusImage.sprite = bonusData.getIcon;
			bonusText.text = "X" + bonusData.count;
			PlayerDataManager.inter.GetGameBonus (bonusData);
			Cyvotor_AudioManager.inter.Play (audioSetting.getBonusAudio);
			break;
		}
	}

	void Update ()
	{
		switch (this.status) {
		case SpinWheelStatus.Wait:	
			if (PlayerDataManager.inter.canSpinWheel) {
				if (PlayerDataManager.inter.playerNewDayData.spinWheelCount > 0) {
					spinButton_SpinUI.SetActive (true);
					spinButton_VideoUI.SetActive (false);
					spinButton_BuySpinUI.SetActive (false);
				} else {
					spinButton_SpinUI.SetActive (false);
					spinButton_VideoUI.SetActive (true);
					spinButton_BuySpinUI.SetActive (false);
				}
			} else {
				spinButton_SpinUI.SetActive (false);
				spinButton_VideoUI.SetActive (false);
				spinButton_BuySpinUI.SetActive (true);
			}
			break;
		case SpinWheelStatus.Accelerate:
			// Speed grows by 200 degrees per second each second and reaches the 500 cap after 2.5
			// seconds; status is set directly because Spin needs no setup.
			speed += (200.0f * Time.deltaTime);
			if (speed >= 500) {
				speed = 500;
				this.status = SpinWheelStatus.Spin;
			}
			RotateWheel ();
			break;
		case SpinWheelStatus.Spin:
			// The spin phase ends after five turns counted from this spin's start, since
			// DoSpinWheel reduced angle below 360.
			if (angle >= 360 * 5) {
				angle = 360 * 5;
				SetStatus (SpinWheelStatus.SlowDown);
			} else {			
				RotateWheel ();
			}
			break;
		case SpinWheelStatus.SlowDown:
			// Derived from v² = 2·a·d. With speed 500 and 1170 degrees left, a ≈ 106.8, so speed
			// reaches zero as the wheel reaches targetAngle; recomputing it every frame absorbs
			// frame-time drift.
			a = speed * speed / ((targetAngle - angle) * 2);
			speed -= (a * Time.deltaTime);
			if (speed <= 0.01f) {
				speed = 0;
				SetStatus (SpinWheelStatus.Bonus);
			}
			RotateWheel ();
			break;
		case SpinWheelStatus.Bonus:
			// Returns to Wait only once something else deactivates the prize panel.
			if (bonusUI.gameObject.activeSelf == false) {
				SetStatus (SpinWheelStatus.Wait);
			}
			break;
		}

		// Runs in every state, so the counter tracks changes during a spin too.
		countText.text = PlayerDataManager.inter.playerNewDayData.spinWheelCount.ToString ();
	}

	void RotateWheel ()
	{
		angle += speed * Time.deltaTime;
		wheel.localEulerAngles = new Vector3 (0, 0, angle);
	}

	public void spinButton_OnClick ()
	{
		// Clicks during any spin phase are ignored.
		if (this.status != SpinWheelStatus.Wait) {
			return;
		}

		if (PlayerDataManager.inter.canSpinWheel) {
			if (PlayerDataManager.inter.playerNewDayData.spinWheelCount > 0) {
				DoSpinWheel ();
				Cyvotor_AudioManager.inter.Play (audioSetting.spinButtonAudio);
			} else {
				// The spin starts only if the video finishes; see RewardVideoEvent.
				Cyvotor_GoogleMobileAd.ShowVideo (RewardVideoEvent);
			}
		} else {
			// The gem path also goes through DoSpinWheel, which still passes -1 to
			// BonusSpinWheelCount.
			if (PlayerDataManager.inter.gem >= spinPrice) {
				PlayerDataManager.inter.gem -= spinPrice;
				DoSpinWheel ();
			} else {
				UI_StoreManagerUI.instance.Show (UI_StoreManagerUI.StoreType.Coin);
			}
		}
	}

	void DoSpinWheel ()
	{
		speed = 0;
		// Drops whole turns so the next five-turn Spin phase starts from under 360 degrees without
		// a visible jump.
		angle = angle - ((int)(angle / 360)) * 360;
		this.status = SpinWheelStatus.Accelerate;
		//根据bonus.probability计算获取哪个bonus
		float total = 0;
		for (int i = 0; i < curBonusData.Count; i++) {
			GameBonusData bonusData = curBonusData [i];
			total += bonusData.probability;
		}
		float result = Random.Range (0, total);
		total = 0;
		for (int i = 0; i < curBonusData.Count; i++) {
			GameBonusData bonusData = curBonusData [i];
			if (result >= total && result < total + bonusData.probability) {
				bonusItemID = i;
				break;
			}
			total += bonusData.probability;
		}

		// Called after the pick on every path, including gem purchases.
		PlayerDataManager.inter.BonusSpinWheelCount (-1);
	}

	void RewardVideoEvent (Cyvotor_GoogleMobileAd.VideoShowResult showResult)
	{
		if (showResult == Cyvotor_GoogleMobileAd.VideoShowResult.Finished) {
			// Adds one first so the -1 in DoSpinWheel leaves the count unchanged overall.
			PlayerDataManager.inter.BonusSpinWheelCount (1);
			DoSpinWheel ();
			PlayerDataManager.inter.GetSpinWheelForVideo ();
		}
	}

	public override void Show ()
	{
		base.Show ();
		//以下代码用于打乱显示的物品
		List<GameBonusData> setForItems = new List<GameBonusData> ();
		setForItems.AddRange (bonusData);
		List<GameBonusData> result = new List<GameBonusData> ();
		while (result.Count < 8) {
			GameBonusData rbd = setForItems [Random.Range (0, setForItems.Count)];
			result.Add (rbd);
			setForItems.Remove (rbd);
		}

		// Refilled in place, so the static list changes for every reader at once.
		curBonusData.Clear ();
		curBonusData.AddRange (result);

		for (int i = 0; i < items.Length; i++) {
			UI_SpinWheelUI_ItemUI item = items [i];
			GameBonusData gbd = result [i];
			item.SetUI (gbd.getIcon, "X" + gbd.count.ToString ());
		}
		
		GetComponent<Popup> ().Open ();
	}
}
