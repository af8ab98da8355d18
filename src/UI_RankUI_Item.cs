/*
 * Fills one leaderboard row from a score. The player's own row gets a distinct background, and the
 * texts show the name, "NO." plus the rank, and the score. The top three ranks get their own
 * avatar sprites, and first place also gets a crown.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_RankUI_Item : MonoBehaviour
{
    public Text rankText;
    public Text nameText;
    public Text starText;
    public Image backgroundImage;
    public Image avatarImage;
    public Image crownImage;
    public Sprite background;
    public Sprite meBackground;
        
    public Sprite NO1Icon;
    public Sprite NO2Icon;
    public Sprite NO3Icon;
    public Sprite PlayerIcon;
    private Cyvotor_GameCenter.GameCenterScore thisScore;
    private bool isSetAvatar;
    void Start()
    {

    }

    public void SetScore(Cyvotor_GameCenter.GameCenterScore score)
    {
        if (score.isMe)
        {
            backgroundImage.sprite = meBackground;
        }
        else
        {
            backgroundImage.sprite = background;
        }
        nameText.text = score.alias;
        rankText.text = "NO." + score.rank;
        starText.text = score.score + "";
        thisScore = score;
        isSetAvatar = false;
        // The crown is cleared first because rows are reused; e.g. rank 5 gives "NO.5", the
        // generic player icon and no crown.
        crownImage.gameObject.SetActive(false);
        if (score.rank == 1)
        {
            avatarImage.sprite = NO1Icon;
            crownImage.gameObject.SetActive(true);
        }
        else if (score.rank == 2)
        {
            avatarImage.sprite = NO2Icon;
        }
        else if (score.rank == 3)
        {
            avatarImage.sprite = NO3Icon;
        }
        else
        {
            avatarImage.sprite = PlayerIcon;
        }
    }
}
