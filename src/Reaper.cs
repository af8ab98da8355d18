using UnityEngine;

public class Reaper : MonoBehaviour {

	public GameObject gamingObject;
	public GameObject winObject;
	
	// Use this for initialization
	void Start () {
		
		gamingObject.SetActive (true);
		winObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
	
		// Checked every frame; nothing here switches back to the gaming art.
		if(GameController.gameData.creatureLifeLeft <= 0) {
			
			gamingObject.SetActive (false);
			winObject.SetActive (true);
		}
	}
}
