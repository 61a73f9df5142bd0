/*
 * Destroys any object that enters its 2D trigger or hits its collider.
 */
using UnityEngine;

public class remover : MonoBehaviour
{

	public void OnTriggerEnter2D(Collider2D obj)
	{
		Destroy (obj.gameObject);
	}
	
	public void OnCollisionEnter2D(Collision2D obj){
		Destroy (obj.gameObject);
	}
}
