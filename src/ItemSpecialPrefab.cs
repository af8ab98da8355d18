using UnityEngine;

/// <summary>
/// Extra visual of an item; GameItem clones it under the item's image and calls Init on the clone.
/// </summary>
public class ItemSpecialPrefab : MonoBehaviour {

    /// <summary>
    /// Shows the clone; the prefab may be stored inactive.
    /// </summary>
    public void Init()
    {
        gameObject.SetActive(true);
    }
}
