using UnityEngine;

public class howToPlay : MonoBehaviour {
	public Transform mainCanvas;
	public GameObject LoadingPrefab;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void goBackToTitle(){
		// The scene is loaded by name, so "title" must be in the build settings.
		Application.LoadLevel ("title");
	}

	public void startGamePlay(){
		GameObject lp = Instantiate (LoadingPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		// The loading panel is attached with worldPositionStays false so it takes the canvas
		// layout before the blocking scene load.
		lp.transform.SetParent(mainCanvas, false);
		Application.LoadLevel ("main");
	}
}
