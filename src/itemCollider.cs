using UnityEngine;

/// <summary>
/// Moves its object along dir at speed units per second, used as the visible thrown item.
/// </summary>
public class itemCollider : MonoBehaviour {

	public float speed = 1;
	// 進む向きを定義するvector
	public Vector3 dir = new Vector3(1, 0, 0);

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		//dirの向きにspeedの速さで進む。Time.deltaTimeはフレーム間でかかった時間を返している。
		this.transform.Translate(dir * speed * Time.deltaTime);
	}
}
