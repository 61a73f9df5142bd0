/*
 * Launches a stone upward when it spawns and, on touching an object tagged "player", adds one
 * stone via gameManager, plays the coin sound and destroys itself.
 */
using UnityEngine;

public class stoneController : MonoBehaviour {
	
	public float force = 3f;
	public float angleMin;
	public float angleMax = 0.2f;

	gameManager gm;
	soundPlayer sp;

	void Start () {
		gm = gameManager.Instance;;
		sp = soundPlayer.Instance;

        Vector3 a = Vector3.zero;
        a.x = Random.Range(angleMin, angleMax);
		a.y = 1.0f;
		
		//物体に力を加える
		this.GetComponent<Rigidbody2D> ().AddForce (a * (force + Random.Range(0.0f,2.0f)), ForceMode2D.Impulse);
		
	}
	
	public void OnCollisionEnter2D(Collision2D obj)
	{
		//Playerの場合石を１つ獲得する
		if(obj.gameObject.tag == "player"){
			gm.addStone(1,true);
			sp.playCoinSound();
			Destroy(this.gameObject);
		}
	}

}
