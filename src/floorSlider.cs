/*
 * Picks the restart floor in steps of ten floors. A slider value v from 1 to 100 stands for floor
 * v*10-9, and floorToValue maps the other way. Dragging only updates the floor label; releasing or
 * stepping commits the floor to heroManager, capped at the step that holds the best floor reached.
 */
using UnityEngine;
using UnityEngine.UI;
public class floorSlider : MonoBehaviour {
	public Slider slider;
	public Text restartFloorText;

	private gameManager gm;
	public heroManager hm;
	void Start(){
		gm=gameManager.Instance;
		hm=heroManager.Instance;
		slider = GetComponent<Slider>();
		slider.minValue=1;
		slider.maxValue=100;
		setSliderValue(hm.restartFloorNum);
		
	}
	void Update(){

	}
	/*
	 * 
	 *  スライダーの表示値を設定する
	 * 　引数：階数
	 * 
	 */
	public void setSliderValue(int num){
		slider.value=floorToValue(num);
	}
	/*
	 * 
	 *  スライダーの表示値を増加・減少させる
	 * 　引数：増減値
	 * 
	 */
	public void changeSliderValue(int num){
		slider.value+=num;
		setRestartFloor ();
	}
	public void setRestartFloor(){
		// The cap comes from the best floor. For example, best floor 47 gives step 5, so the
		// slider is pulled back to 5 and the restart floor becomes 41.
		int max=floorToValue (gm.bestFloorNum);

		if (slider.value>max) {
			slider.value=max;
		}
		hm.setRestartFloorNum((int)(slider.value*10-9));
	}
	
	/*
	 * 同じ処理を繰り返しているのでメソッド化
	 */
	
	private int floorToValue(int floor){
		int retNum=1;
		// Integer division groups floors in tens. Floors 21 to 30 all map to 3, and 3*10-9 gives
		// back 21.
		retNum=(int)((floor-1)/10)+1;
		return retNum;
	}
		
	public void dragSlider(){
		restartFloorText.text=string.Empty+(int)(slider.value*10-9) + "階";
	}

	public void releaseSlider(){
		setRestartFloor();
	}
	
	
}
