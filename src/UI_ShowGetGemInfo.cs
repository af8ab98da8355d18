/*
 * Each frame shows, for the chosen reward type, how many rewarded videos remain and how much one
 * video grants. The values come from PlayerDataManager's maximums, used counts and quotas.
 */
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
        int remainingVideoCount = 0;
        int getCount = 0;
        switch(showType)
        {
            case ShowType.Gem:
                // Remaining is the maximum minus the used count, e.g. a maximum of 5 with 2 used
                // shows 3.
                remainingVideoCount = PlayerDataManager.maxVideoGetGemCount - PlayerDataManager.inter.playerNewDayData.videoGetGem;
                getCount = PlayerDataManager.GetVideoGemQuota;
                break;
            case ShowType.Moves:
                remainingVideoCount = PlayerDataManager.maxVideoGetMovesCount - PlayerDataManager.inter.playerNewDayData.videoGetMoves;
                getCount = PlayerDataManager.GetVideoMovesQuota;
                break;
            case ShowType.Energy:
                remainingVideoCount = PlayerDataManager.maxVideoGetLivesCount - PlayerDataManager.inter.playerNewDayData.videoGetLives;
                getCount = PlayerDataManager.GetVideoLivesQuota;
                break;
        }
        // The remaining-count text is optional; the grant text is written every frame as "X"
        // followed by the quota.
        if (countText != null)
        {
            countText.text = remainingVideoCount.ToString();
        }
        getCountText.text ="X"+ getCount;
    }
}
