/*
 * Starts an endless, eased ping-pong rotation of this object by 0.25 on x, via iTween.
 */
using UnityEngine;

public class RotateSample : MonoBehaviour
{	
	private void Start() 
	{
		iTween.RotateBy(gameObject, iTween.Hash("x", .25, "easeType", "easeInOutBack", "loopType", "pingPong", "delay", .4));
	}
}
