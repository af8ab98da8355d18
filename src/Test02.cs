/*
 * Exposes a public BonusData field initialised with a new instance.
 */
using UnityEngine;

public class Test02 : MonoBehaviour {
	
	public BonusData bonusData = new BonusData ();
}
