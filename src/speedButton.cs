/*
 * Cycles the game speed 1→2→3→1 on each toggleSpeed call, shows the matching image, and passes the
 * new value to gameManager.changeGameSpeed.
 */
using UnityEngine;

public class speedButton : MonoBehaviour {
	
	//インスペクターからスピード画像を指定する
	
	public GameObject speed1Image;
	public GameObject speed2Image;
	public GameObject speed3Image;

	gameManager gm;

	float speed = 1.0f;
	
	void Start () {

		gm = gameManager.Instance;
	
		//スピード（1倍・2倍・3倍）は初期値１に戻す
		switchImage(1);
		// Start resets the display and field but does not call changeGameSpeed.
		speed = 1.0f;
	}
	
	public void toggleSpeed(){
		// Exact float equality holds because speed is only ever assigned the literals 1, 2 or 3.
		if(speed == 1.0f){
			switchImage(2);
			speed = 2.0f;
		}else if(speed == 2.0f){
			switchImage(3);
			speed = 3.0f;
		}else if(speed == 3.0f){
			switchImage(1);
			speed = 1.0f;
		}
	
		gm.changeGameSpeed(speed);
	}
	
	/// <summary>
	/// Hides all three images, then shows the one for num; a num outside 1–3 leaves all hidden.
	/// </summary>
	public void switchImage(int num){
	
		//画像を順次消していく
		if(speed1Image.activeSelf){
			speed1Image.SetActive(false);
		}
		if(speed2Image.activeSelf){
			speed2Image.SetActive(false);
		}
		if(speed3Image.activeSelf){
			speed3Image.SetActive(false);
		}

		//画像を表示
		switch(num){
			case 1:
				speed1Image.SetActive(true);
				break;

			case 2:
				speed2Image.SetActive(true);
				break;

			case 3:
				speed3Image.SetActive(true);
				break;
		}
		
	}
}
