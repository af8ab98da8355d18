using UnityEngine;
using UnityEngine.UI;

public class UI_ShowGetGemInfo : MonoBehaviour {

    public ShowType showType;
    public Text countText;
    public Text getCountText;
    public enum ShowType
    {
        Gem,
        Moves,
        Energy
    }

    void Update ()
    {
        int maxVideoCount = 0;
        int getCount = 0;
        switch(showType)
        {
            case ShowType.Gem:
                // Remaining views today are the daily cap minus views used: 1 for gems, 10 for
                // moves and lives. With 3 moves views used, 7 are shown.
                maxVideoCount = 1 - PlayerDataManager.inter.playerNewDayData.videoGetGem;
                // The reward per view is 10 gems, or 1 for moves and lives.
                getCount = 10;
                break;
            case ShowType.Moves:
                maxVideoCount = 10 - PlayerDataManager.inter.playerNewDayData.videoGetMoves;
                getCount = 1;
                break;
            case ShowType.Energy:
                maxVideoCount = 10 - PlayerDataManager.inter.playerNewDayData.videoGetLives;
                getCount = 1;
                break;
        }
        // The remaining-count label is optional; the reward label is always set.
        if (countText != null)
        {
            countText.text = maxVideoCount.ToString();
        }
        getCountText.text ="X"+ getCount;
    }
}
