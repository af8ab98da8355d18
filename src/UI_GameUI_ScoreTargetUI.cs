/*
 * Holds star images and a needed-score text; Start does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_GameUI_ScoreTargetUI : MonoBehaviour
{
    public Image [] star;
    public Text needScore;

    void Start()
    {

	}
	
}
