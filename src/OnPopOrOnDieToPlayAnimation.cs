/*
 * Plays an animation chosen by the parent game item's level when that item's status changes to
 * ToPop or DefulDeath, with each case gated by its own flag.
 */
using UnityEngine;

public class OnPopOrOnDieToPlayAnimation : MonoBehaviour {

    public Animation[] animations;
    public bool isPopToPlay = true;
    public bool isDieToPlay = false;
    GameItem gameItem;
	void Start () {
        gameItem = GetComponentInParent<GameItem>();
        if (gameItem!=null)
        {
            gameItem.onGameItemStatusChange += OnItemGamingTypeChange;
        }
	}

    void OnItemGamingTypeChange(GameItemStatus changeType)
    {
        if (changeType == GameItemStatus.ToPop)
        {
            if (isPopToPlay)
            {
                // itemLevel indexes the array directly, so the array needs an entry for every
                // level the item can reach; a null entry is skipped.
                if (animations[gameItem.itemLevel] != null)
                {
                    animations[gameItem.itemLevel].Play();
                }
            }
        }
        else if (changeType == GameItemStatus.DefulDeath)
        {
            if (isDieToPlay)
            {
                if (animations[gameItem.itemLevel] != null)
                {
                    animations[gameItem.itemLevel].Play();
                }
            }
        }
    }
}
