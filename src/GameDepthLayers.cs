/*
 * Serializable pair of a scene object and its draw depth.
 */
using UnityEngine;

[System.Serializable]
public class GameDepthLayers {
	public GameObject layerObj;
	public int depth;
	public GameDepthLayers(GameObject newObj, int newDepth) {
		layerObj = newObj;
		depth = newDepth;
	}
}
