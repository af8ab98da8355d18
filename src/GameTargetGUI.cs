/*
 * Shows one collection-target widget per hidden map when the level has hidden maps. Start clones
 * the itemTarget template for each map, sets the unlock item's icon, centres the widget over the
 * map's lattice range and registers it with the game data. Update then refreshes each widget every
 * frame. It relies on hideMapCount staying the same as when the array was built.
 */
using UnityEngine;

public class GameTargetGUI : MonoBehaviour
{
    public GameGetItemTarget itemTarget;

    GameGetItemTarget[] hideMapNeedItemUI;          //  显示隐藏关卡的所需要收集的道具
    void Start()
    {

        if (GameController.getGameLevel.haveHideMap)
        {
            hideMapNeedItemUI = new GameGetItemTarget[GameController.gameData.hideMapCount];
            for (int i = 0; i < GameController.gameData.hideMapCount; i++)
            {
                var hideMap = GameController.gameData.GetHideMap(i);
                GameObject obj = Instantiate(itemTarget.gameObject, transform);
                GameGetItemTarget getItemTarget = obj.GetComponent<GameGetItemTarget>();
                hideMapNeedItemUI[i] = getItemTarget;
                getItemTarget.SetTargetIcon(hideMap.unlockItem.GetUIShowSprite());
                getItemTarget.transform.position = GameController.inter.GetLatticesCenterPosition(hideMap.startLattice, hideMap.endLattice);
                GameController.gameData.SetHideMapGetTransform(hideMap, getItemTarget);
            }
        }
    }

    void Update()
    {
        if (GameController.getGameLevel.haveHideMap)
        {
            for (int i = 0; i < GameController.gameData.hideMapCount; i++)
            {
                var hideMap = GameController.gameData.GetHideMap(i);
                var getItemTarget = hideMapNeedItemUI[i];
                // Unlock is checked first, so a map that is both unlocked and completed is hidden
                // rather than showing the compose icon.
                if (hideMap.isUnlock)
                {
                    getItemTarget.gameObject.SetActive(false);
                }
                else if (hideMap.isCompleted)
                {
                    getItemTarget.ShowComposeIcon();
                }
                else
                {
                    getItemTarget.SetLabel(hideMap.currentTargetCount.ToString());
                }
            }
        }
    }
}
