using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class uiBlinker : MonoBehaviour {

	bool flg;
	public float interval = 1;
	Image img;
	
	void Start () {
		img = GetComponent<Image>();
		flg = true;
	}
	
	/// <summary>
	/// Disabling the object stops its coroutines, which would leave flg false forever, so it is
	/// reset here.
	/// </summary>
	void OnEnable() {
		flg = true;
	}
	
	// Update is called once per frame
	void Update () {
		// flg blocks a new cycle until the last one ends. Each cycle is 0.5 s at half alpha, then
		// interval seconds (1 by default) at full alpha.
		if(this.gameObject.activeSelf && flg){
				flg = false;
			StartCoroutine("blink");
		}
	}

    public IEnumerator blink(){

		Color color = img.color;
		color.a = 0.5f;
		img.color = color;

        yield return new WaitForSeconds(0.5f);

		color.a = 1.0f;
		img.color = color;

		yield return new WaitForSeconds(interval);

		flg = true;
	}
}
