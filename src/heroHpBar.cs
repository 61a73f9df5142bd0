using UnityEngine;

/// <summary>
/// 主人公のHPバーのクラス
/// </summary>
public class heroHpBar : MonoBehaviour {

	//インスペクター
	public UnityEngine.UI.Slider heroHpSlider;

	void Start () {
		heroHpSlider.minValue = 0;
	}

	/// <summary>
	/// 主人公の攻撃を受けた時に呼ばれる
	/// </summary>
	public void setStatus(int max, int current){
		// The maximum is set before the value so the slider does not clamp current against an old
		// maximum.
		heroHpSlider.maxValue = max;
		heroHpSlider.value = current;
	}
}
