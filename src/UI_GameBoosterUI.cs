/*
 * Displays one booster slot. SetPropsData binds a GameBooster and switches the info objects.
 * Update then refreshes the icon and owned count each frame, showing the add icon when none are
 * owned. SetGray and CancelGray change the slot through an optional GUI_Materials component.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_GameBoosterUI : MonoBehaviour {

    GUI_Materials guiMaterials;
    //道具框图片
    public Image icon;
    //计数器
    public Text countLabel;
    //加号
    public GameObject addIcon;

    GameBooster thisGameBooster;

    public GameObject showInfoObj;
    public GameObject hideInfoObj;

    public GameBooster getGameBooster
    {
        get
        {
            return thisGameBooster;
        }
    }

    void Start()
    {
        // GUI_Materials may be absent, in which case the gray calls do nothing.
        guiMaterials = GetComponent<GUI_Materials>();
    }
	
	/// <summary>
	/// Refreshes every frame, so a count changed elsewhere, for example after a purchase, shows up
	/// without extra calls.
	/// </summary>
	void Update ()
    {
        //显示可购买数量
        if(thisGameBooster != null)
        {
            icon.sprite = thisGameBooster.boosterIcon;
            if(thisGameBooster.playerOwnCount > 0)
            {
                countLabel.gameObject.SetActive(true);
                addIcon.SetActive(false);
                countLabel.text = thisGameBooster.playerOwnCount.ToString();
            }
            else
            {
                countLabel.gameObject.SetActive(false);
                addIcon.SetActive(true);
            }
        }
	}

    //该道具框颜色变灰
    public void SetGray()
    {
        if (guiMaterials != null)
        {
            guiMaterials.SetGrayShader();
        }
    }

    //颜色复原
    public void CancelGray()
    {
        if (guiMaterials != null)
        {
            guiMaterials.CancelGrayShader();
        }
    }

    //道具道具框属性
    public void SetPropsData(GameBooster setGameBooster)
    {
        thisGameBooster = setGameBooster;
        if (thisGameBooster != null)
        {
            if (showInfoObj != null)
            {
                showInfoObj.SetActive(true);
            }
            if (hideInfoObj != null)
            {
                hideInfoObj.SetActive(false);
            }
        }
        else
        {
            if (showInfoObj != null)
            {
                showInfoObj.SetActive(false);
            }
            if (hideInfoObj != null)
            {
                hideInfoObj.SetActive(true);
            }
        }
    }

    //道具购买
    void OnClick()
    {
        if(thisGameBooster.playerOwnCount <= 0)
        {
            UI_StoreManagerUI.instance.Show(UI_StoreManagerUI.StoreType.Booster);
        }
    }
}
