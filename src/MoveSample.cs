/*
 * Starts an endless, eased ping-pong move of this object by 2 on x, via iTween.
 */
using UnityEngine;

public class MoveSample : MonoBehaviour 
{	
	private void Start()
	{
		iTween.MoveBy(gameObject, iTween.Hash("x", 2, "easeType", "easeInOutExpo", "loopType", "pingPong", "delay", .1));
	}
}
