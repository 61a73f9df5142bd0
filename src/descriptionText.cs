using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Refreshes its Text from menuManager's current description each time it is enabled.
/// </summary>
public class descriptionText : MonoBehaviour {

    menuManager mm;
    Text thisText;

	// Use this for initialization
	void Awake () {
        // Awake runs before the first OnEnable, so both fields are already set when it fires.
        mm = menuManager.Instance;
        thisText = GetComponent<Text>();
	}
	
	void Start () {
        
	}

    void Update()
    {
        
	}
    
    void OnEnable()
    {
        thisText.text = mm.getDescription();
    }
}
