/*
 * Booster store panel, with all behaviour inherited from UI_StoreUI.
 */
using UnityEngine;

public class UI_StoreBoosterUI : UI_StoreUI
{
}
