using UnityEngine;
using UnityEngine.UI;

public class scrollViewController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GetComponent< ScrollRect >().verticalNormalizedPosition = 1;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
