using UnityEngine;

public class enemyAttack : MonoBehaviour {

    public int enemyAtk;
    public int enemyPow;
    public float speed;
    public Vector3 dir;

    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
        this.transform.Translate(dir * speed * Time.deltaTime);
    }

    void OnTriggerEnter2D(Collider2D obj)
    {
        if(obj.tag == "player")
        {
            // Only objects tagged "player" are hit. Only enemyAtk is passed on, and enemyPow is
            // not used here.
            obj.GetComponent<heroController>().decreaseHp(this.enemyAtk,0);
        }
    }
}
