/*
 * Exposes a public MatchGroup field initialised with a new instance.
 */
using UnityEngine;

public class Test03 : MonoBehaviour {

	public MatchGroup matchGroup = new MatchGroup();

}
