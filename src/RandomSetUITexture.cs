/*
 * At Start, shows one sprite picked at random from the array on the attached Image.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]

public class RandomSetUITexture : MonoBehaviour {


    public Sprite[] textures;
    Image uiTexture;
	// Use this for initialization
	void Start () {
        uiTexture = GetComponent<Image>();
        uiTexture.sprite = textures[Random.Range(0, textures.Length)];
	}
	
	
}
