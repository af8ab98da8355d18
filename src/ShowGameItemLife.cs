/*
 * Each frame, sets a slider to the parent game item's remaining life divided by its item's base
 * life, and hides the slider once that ratio is zero or below.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowGameItemLife : MonoBehaviour {
    public Slider slider;

    GameItem gameItem;
    void Start () {
        gameItem = GetComponentInParent<GameItem>();
    }
	
	
	void Update () {
        float value = (float)gameItem.life / gameItem.item.life;
        slider.value = value;
        if (value <= 0)
        {

            slider.gameObject.SetActive(false);

        }else
        {
            slider.gameObject.SetActive(true);
        }
    }
}
