/*
 * Builds one board tile's look from Unity UI images. SetGround chooses an optional GroundSetting
 * and copies its sprites onto the side, corner and background images. DrawSide then decides which
 * of the eight border pieces are visible from the four neighbour flags. The chosen GroundSetting
 * is kept in a field, so later SetGround calls without one reuse the last sprite set.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameGround : MonoBehaviour
{
	public Image colorGround;
	public GameObject defulObj;
	public GameObject dropIcon;
	public GameObject hideMapObj;
	
	public Image leftSide;
	public Image rightSide;
	public Image upSide;
	public Image downSide;
	public Image left_Down_Corner;
	public Image right_Down_Corner;
	public Image left_Up_Corner;
	public Image right_Up_Corner;
	
	public GroundSetting groundSetting;
	
	public void SetColor(Color setColor)
	{
		colorGround.color = setColor;
	}
	
	public void SetGround(bool isGetDrop,bool isHide)
	{
		SetGround(isGetDrop, isHide, null);
	}

	/// <summary>
	/// A null newGroundSetting keeps the GroundSetting already stored, so the two-argument overload
	/// only refreshes visibility and sprites from it.
	/// </summary>
	public void SetGround(bool isGetDrop, bool isHide, GroundSetting newGroundSetting)
	{
		if (newGroundSetting != null) {
			groundSetting = newGroundSetting;
		}

		dropIcon.SetActive(isGetDrop);

		// Both branches turn defulObj on, so isHide only decides whether the hideMapObj overlay is
		// shown.
		if (isHide) {
			defulObj.SetActive(true);
			hideMapObj.SetActive(true);
		} else {
			defulObj.SetActive(true);
			hideMapObj.SetActive(false);
		}

		// With no GroundSetting stored, the images keep whatever sprites they already had.
		if (groundSetting != null) {
			leftSide.sprite = groundSetting.leftSide;
			rightSide.sprite = groundSetting.rightSide;
			upSide.sprite = groundSetting.upSide;
			downSide.sprite = groundSetting.downSide;
			left_Down_Corner.sprite = groundSetting.left_Down_Corner;
			right_Down_Corner.sprite = groundSetting.right_Down_Corner;
			left_Up_Corner.sprite = groundSetting.left_Up_Corner;
			right_Up_Corner.sprite = groundSetting.right_Up_Corner;
			
			 colorGround.sprite = groundSetting.groundBackground;
		}
	}
	
	public void Show()
	{
		// Requires a Cyvotor_AlphaTween on hideMapObj; a missing component throws here.
		hideMapObj.GetComponent<Cyvotor_AlphaTween>().Play();
	}
	
	/// <summary>
	/// Everything is hidden first so that pieces from a previous call never remain. A corner
	/// appears only when both sides that meet there are on. For example, up=true, left=true,
	/// right=false, down=false shows upSide, leftSide and left_Up_Corner. Each corner is checked
	/// from both of its sides, so it may be switched on twice.
	/// </summary>
	public void DrawSide(bool up,bool left,bool right,bool down)
	{
		leftSide.gameObject.SetActive(false);
		rightSide.gameObject.SetActive(false);
		upSide.gameObject.SetActive(false);
		downSide.gameObject.SetActive(false);
		left_Down_Corner.gameObject.SetActive(false);
		right_Down_Corner.gameObject.SetActive(false);
		left_Up_Corner.gameObject.SetActive(false);
		right_Up_Corner.gameObject.SetActive(false);

		if (up) {
			upSide.gameObject.SetActive(true);

			if(left){
				left_Up_Corner.gameObject.SetActive(true);
			}

			if(right){
				right_Up_Corner.gameObject.SetActive(true);
			}
		}

		if (left) {
			leftSide.gameObject.SetActive(true);

			if(up){
				left_Up_Corner.gameObject.SetActive(true);
			}
			if(down){
				left_Down_Corner.gameObject.SetActive(true);
			}
		}

		if (right) {
			rightSide.gameObject.SetActive(true);

			if(up){
				right_Up_Corner.gameObject.SetActive(true);
			}
			if(down){
				right_Down_Corner.gameObject.SetActive(true);
			}
		}

		if (down) {
			downSide.gameObject.SetActive(true);

			if(left){
				left_Down_Corner.gameObject.SetActive(true);
			}

			if(right){
				right_Down_Corner.gameObject.SetActive(true);
			}
		}
	}
}
