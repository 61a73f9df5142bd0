using UnityEngine;

public class coinController : MonoBehaviour {

    public float force = 3;
    public float angleMin;
    public float angleMax = 0.2f;
    heroManager hm;
    soundPlayer sp;

    /// <summary>
    /// Launches the coin upward with a random sideways tilt between angleMin and angleMax and a
    /// strength between force and force + 2.
    /// </summary>
    void Start () {
        hm = heroManager.Instance;
        sp = soundPlayer.Instance;
        Vector3 v = Vector3.zero;
        v.x = Random.Range(angleMin, angleMax);
        v.y = 1;
        GetComponent<Rigidbody2D>().AddForce(v * (force + Random.Range(0f,2f)), ForceMode2D.Impulse);
    }
    
    public void OnCollisionEnter2D(Collision2D obj)
    {
        // Touching the player adds one coin, plays a sound and removes this object.
        if (obj.gameObject.tag == "player")
        {
            hm.pickUpCoin(1);
            sp.playCoinSound();
            Destroy(this.gameObject);
        }
    }
}
