/*
 * Holds one ground style's sprites. GameGround.SetGround copies the sides, corners and ground
 * background from it onto its images.
 */
using UnityEngine;

public class GroundSetting : MonoBehaviour {
	public Sprite leftSide;
	public Sprite rightSide;
	public Sprite upSide;
	public Sprite downSide;
	public Sprite left_Down_Corner;
	public Sprite right_Down_Corner;
	public Sprite left_Up_Corner;
	public Sprite right_Up_Corner;
	public Sprite groundBackground;
	public Sprite hideBackground;
}
