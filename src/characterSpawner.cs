using UnityEngine;

/// <summary>
/// Empty component. Both Unity callbacks do nothing.
/// </summary>
public class characterSpawner : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
