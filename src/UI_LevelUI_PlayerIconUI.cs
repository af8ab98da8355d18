/*
 * Holds a player icon image and a name text; Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_LevelUI_PlayerIconUI : MonoBehaviour
{
    public Image playerIcon;
    public Text playerName;
	
	void Update () {
       
	}
}
