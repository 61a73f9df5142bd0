/*
 * Title screen actions: each one loads a named scene, and startNormalGame first puts a loading
 * prefab under the main canvas.
 */
using UnityEngine;

public class title : MonoBehaviour {
    public Transform mainCanvas;
    public GameObject LoadingPrefab;

	
	void Start () {
	}

	void Update () {
	
	}

	public void startNormalGame(){
        GameObject loading = (GameObject)Instantiate(LoadingPrefab, Vector3.zero, Quaternion.identity);
        // false keeps the prefab's local layout instead of its world position.
        loading.transform.SetParent(mainCanvas, false);
		Application.LoadLevel("main");
	}
	public void startChalengeMode(){
        Application.LoadLevel("main");
	}

    public void howToPlay(){
		Application.LoadLevel("howto");
	}
}
