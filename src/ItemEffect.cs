/*
 * Destroys its GameObject destroyTime seconds after Start. Play with a size sets the x and y
 * scale.
 */
using UnityEngine;

public class ItemEffect : MonoBehaviour
{
    public float destroyTime = 2f;
	// Use this for initialization
	void Start ()
    {
        Destroy(this.gameObject, destroyTime);
    }

    public void Play()
    {

    }

    public void Play(Vector2 effectSize)
    {
        // The two-argument Vector3 constructor sets z to 0.
        this.transform.localScale = new Vector3(effectSize.x, effectSize.y);
    }
}
