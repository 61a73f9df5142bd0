using UnityEngine;

/// <summary>
/// Destroys every child object whenever this object is disabled.
/// </summary>
public class destroyOnDisable : MonoBehaviour {

    public void OnDisable()
    {
        
        foreach (Transform t in this.transform)
        {
            Destroy(t.gameObject);
        }
    }
}
