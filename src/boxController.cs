/*
 * A drop box that pops upward when spawned. On touching the player it shows its opened sprite,
 * plays a sound and passes its Id to itemManager, then rests on the ground as a trigger.
 */
using UnityEngine;

public class boxController : MonoBehaviour {
    public Sprite boxClosed, boxOpened;
    public float force = 0.2f;
    public int Id;
    SpriteRenderer sr;
    Rigidbody2D rb2d;
    BoxCollider2D bc2d;
    itemManager im;
    soundPlayer sp;

    // Use this for initialization
    void Start () {
        im = itemManager.Instance;
        sp = soundPlayer.Instance;
        sr = GetComponent<SpriteRenderer>();
        rb2d = GetComponent<Rigidbody2D>();
        bc2d = GetComponent<BoxCollider2D>();

        sr.sprite = boxClosed;
        GetComponent<Rigidbody2D>().AddForce(Vector2.up * force, ForceMode2D.Impulse);
    }

    public void openBox()
    {
        sr.sprite = boxOpened;
        sp.playBoxSound();
        im.getItem(this.Id);

        // Once it is a trigger, OnCollisionEnter2D no longer fires, so the player cannot open the
        // same box twice.
        bc2d.isTrigger = true;
    }
 
    public void OnCollisionEnter2D(Collision2D obj)
    {
        if (obj.gameObject.tag == "player") {
            openBox();
        }
    }

    public void OnTriggerStay2D(Collider2D obj)
    {
        // The opened sprite doubles as the opened state, and only an opened box freezes when it
        // touches the ground.
        if (sr.sprite == boxOpened) {
            if (obj.gameObject.tag == "ground") {
                rb2d.isKinematic = true;
                bc2d.isTrigger = true;
            }
            
        }
    }
}
