using UnityEngine;

public class messageBox : MonoBehaviour
{
	public float lifeTime = 3.0f;

	// Use this for initialization
	void Start ()
	{
		Invoke ("destroyYourself", lifeTime);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void destroyYourself(){
		Destroy(this.gameObject);
	}
}
