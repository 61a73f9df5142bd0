/*
 * A floating damage number that is flung upward with a random tilt and removes itself after
 * lifeTime seconds.
 */
using UnityEngine;

public class damageNumber : MonoBehaviour {

    public float force = 3;
    public float angleMin;
    public float angleMax = 0.3f;
    public float lifeTime = 0.6f;


	// Use this for initialization
	void Start () {
        // Removal is timed from spawn, regardless of where the physics carries the text.
        Invoke("removeText", this.lifeTime);
        Vector3 v = Vector3.zero;
        v.x = Random.Range(angleMin, angleMax);
        v.y = 1;
        GetComponent<Rigidbody2D>().AddForce(v * (force + Random.Range(0f, 2f)), ForceMode2D.Impulse);
    }

    // Update is called once per frame
    void Update () {
	
	}
    public void removeText()
    {
        Destroy(this.gameObject);
    }
}
