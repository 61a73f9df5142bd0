/*
 * Asks menuManager to reset its buttons whenever this canvas is disabled.
 */
using UnityEngine;

public class craftCanvas : MonoBehaviour {

    menuManager mm;

	// Use this for initialization
	void Start () {
        this.mm = menuManager.Instance;
	}
	
    void OnDisable()
    {
        mm.resetAllButton();
    }
}
