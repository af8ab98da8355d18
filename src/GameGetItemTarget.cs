/*
 * UI widget for one level target, with an icon, a count label, completion and error marks, and an
 * optional panel that can be shown or hidden. It starts with both marks hidden. ShowComposeIcon
 * and ShowErrorIcon each hide the label and show one mark, and HideComposeIcon brings the label
 * back. TargetCompose also plays a sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameGetItemTarget : GameGetTarget {
	public Text targetLabel;
	public Image targetIcon;
	public GameObject targetCompose;
	public GameObject errorIcon;
	public GameObject UI;

	public AudioClip composeAudio;

	void Start() {
		targetCompose.SetActive(false);
		errorIcon.SetActive(false);
	}

	public bool isShowCompose {
		get {
			return targetCompose.activeSelf;
		}
	}

	public void SetTargetIcon(ItemSprite targetSprite) {
		if (targetSprite == null) {
			return;
		}
		targetIcon.sprite = targetSprite.sprite;
	}

	public void SetLabel(string str) {
		SetLabel(str, Color.white);
	}

	public void SetLabel(string str, Color color) {
		targetLabel.text = str;
		targetLabel.color = color;
	}

	public void TargetCompose() {
		ShowComposeIcon();
		Cyvotor_AudioManager.inter.Play(composeAudio, false, false);
	}

	public void ShowComposeIcon() {
		targetCompose.SetActive(true);
		targetLabel.gameObject.SetActive(false);
		errorIcon.gameObject.SetActive(false);
	}

	public void ShowErrorIcon() {
		targetCompose.SetActive(false);
		targetLabel.gameObject.SetActive(false);
		errorIcon.SetActive(true);
	}

	public void HideComposeIcon() {
		targetCompose.SetActive(false);
		targetLabel.gameObject.SetActive(true);
	}

	/// <summary>
	/// Items fly to the icon when one is set, and to the widget itself otherwise.
	/// </summary>
	public override Transform TargetGetTransform() {
		if (targetIcon != null) {
			return targetIcon.transform;
		}
		return gameObject.transform;
	}

	public void HideUI() {
		if (UI == null) {
			return;
		}
		UI.SetActive(false);
	}

	public void ShowUI() {
		if (UI == null) {
			return;
		}
		UI.SetActive(true);
	}
}
