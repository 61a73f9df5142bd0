using UnityEngine;

/// <summary>
/// 主人公から敵のHPダメージを計算するもの
/// </summary>
public class heroWeaponAttack : MonoBehaviour {
	
	private heroManager hm;

	// Use this for initialization
	void Start () {
		hm = heroManager.Instance;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//hero -> weaponAttack -> enemy (collider) -> enemyController -> decreaseHp 
	void OnTriggerEnter2D(Collider2D obj){
		if (obj.tag == "enemy") {
			enemyController enemy = obj.GetComponent<enemyController> ();
			//多段IB1の効果
			if (hm.AA [9].isEquiped) {
				enemy.decreaseHpMulitHit(hm.getAttackDamage (), 0);
				enemy.decreaseHpMulitHit(hm.getAttackDamage (), 0);
			}
			//敵のCollider2D(子)　から呼ぶのでGetComponentで直接呼び出す必要がある
			enemy.decreaseHp(hm.getAttackDamage (), 0);
		}
	
	}
}
