/*
 * Hides the assigned UI object when the button calls deactivateUI.
 */
using UnityEngine;

public class closeButton : MonoBehaviour {

    public GameObject targetUI;
	
    public void deactivateUI()
    {
        Debug.Log("close:"+targetUI);
        targetUI.SetActive(false);
    }
}
