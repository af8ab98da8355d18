/*
 * Coin store panel, with all behaviour inherited from UI_StoreUI.
 */
using UnityEngine;

public class UI_StoreCoinsUI : UI_StoreUI
{
}
