/*
 * Pools floating text labels cloned from scoreLabel. Show reuses a hidden label, or one already at
 * the target spot, or clones a new one, then plays its scale tween. Update returns labels whose
 * tween has stopped to the hidden list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameHUD : Cyvotor_ComponentSingletonObject<GameHUD>
{
	public Text scoreLabel;

	private List<Text> hideLabelList = new List<Text>();
	private List<Text> showLabelList = new List<Text>();
	void Start()
	{
		hideLabelList.Add(scoreLabel);

		scoreLabel.gameObject.SetActive(false);
	}

	private void Update()
	{
		for (int i = 0; i < showLabelList.Count; i++)
		{
			var curLabel = showLabelList[i];
			// A disabled Cyvotor_ScaleTween means the label's animation has stopped, so the label
			// goes back to the hidden pool.
			if (curLabel.GetComponent<Cyvotor_ScaleTween>().enabled == false)
			{
				curLabel.gameObject.SetActive(false);
				showLabelList.Remove(curLabel);
				hideLabelList.Add(curLabel);
			}
		}
	}

	public Text Show(string showText, Vector3 showPosition)
	{
		Text curLabel = null;
		// Labels sit 40 units above the requested point, e.g. y 100 gives y 140.
		Vector3 lableShowPosition = showPosition + Vector3.up * 40;

		for (int i = 0; i < hideLabelList.Count; i++)
		{
			var curHideLabel = hideLabelList[i];
			if (!curHideLabel.gameObject.activeSelf || lableShowPosition == curHideLabel.transform.localPosition)
			{
				curLabel = curHideLabel;
				if (!curHideLabel.gameObject.activeSelf)
				{
					curHideLabel.gameObject.SetActive(true);
				}
				break;
			}
		}

		if (curLabel == null)
		{
			// Clones are added only to showLabelList here; they join the hidden pool once their
			// tween stops.
			GameObject newLabel = Instantiate(scoreLabel.gameObject, this.transform);
			curLabel = newLabel.GetComponent<Text>();
		}

		curLabel.text = showText;
		curLabel.GetComponent<Cyvotor_ScaleTween>().Play();

		for (int i = 0; i < showLabelList.Count; i++)
		{
			Text tempLabel = showLabelList[i];
			// An active label within 10 units pushes this one up 40 more, e.g. 140 becomes 180;
			// later labels are checked against the new height.
			if (Vector3.Distance(tempLabel.transform.localPosition, lableShowPosition) < 10)
			{
				lableShowPosition += Vector3.up * 40;
			}
		}
		if(!showLabelList.Contains(curLabel))
			showLabelList.Add(curLabel);
		curLabel.transform.localPosition = lableShowPosition;

		return curLabel;
	}
	/// <summary>
	/// Re-texts, re-tweens and moves a given label without touching either pool list.
	/// </summary>
	public void LabelShow(string showText, Vector3 showPosition, Text thisLabel)
	{
		Vector3 lableShowPosition = showPosition + Vector3.up * 40;

		thisLabel.text = showText;
		thisLabel.GetComponent<Cyvotor_ScaleTween>().Play();
		thisLabel.transform.localPosition = lableShowPosition;
	}
}
