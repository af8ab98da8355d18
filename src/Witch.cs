using UnityEngine;

public class Witch : MonoBehaviour {

	public GameObject gamingObject;
	public GameObject winObject;

	// Use this for initialization
	void Start () {
	
		gamingObject.SetActive (true);
		winObject.SetActive (false);
		// Only the LevelCompose status swaps the art; every other status leaves it unchanged.
		GameController.inter.onGameStatusChange += OnGameStatusChange;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnGameStatusChange(GameStatus status){
		
		if (status == GameStatus.LevelCompose) {

			gamingObject.SetActive (false);
			winObject.SetActive (true);
		}
	}

}
