/*
 * Walks the hero along its right direction each frame and starts a timed attack whenever an enemy
 * is found just ahead. Update calls findEnemy only while the hero is neither attacking nor dead; a
 * linecast hit against enemyLayer sets attackFlg and starts attackEnemy, which spawns a swing
 * effect chosen by ft, plays a sound and clears attackFlg once attackFrequency has passed. Damage,
 * hunger, healing and food calls show a coloured floating number under canvasParent and pass the
 * amount to the heroManager singleton, which holds the real stats.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class heroController : MonoBehaviour {
	public GameObject enterance;
	public GameObject exit;

	public float yOffset;

	public float speed = 1;
	public float attackRange = 0.5f;
	public float attackFrequency = 0.3f;
	/// <summary>
	/// Set from the linecast result and cleared only at the end of attackEnemy, so while it is true
	/// Update skips scanning and only one attack runs at a time.
	/// </summary>
	public bool attackFlg;
	public bool stopFlg;

	public bool isDead;

	public LayerMask enemyLayer;

	public GameObject blowFX;
	public GameObject swordFX;
	public GameObject wswordFX;
	public GameObject jswordFX;

	public GameObject damageNumPrefab;
	public GameObject canvasParent;

	private battleManager bm;
	private heroManager hm;
	private soundPlayer sp;

	static Dictionary<string, int> ai;

	//武器による振り方の種類
	public enum fxType {
		none,
		sword,
		wsword,
		jsword
	}

	public fxType ft;

	void Start () {
		//リセットする為にシングルトンのインスタンスに置き換える
		bm = battleManager.Instance;
		hm = heroManager.Instance;
		sp = soundPlayer.Instance;

		attackFlg = false;
	}

	
	void Update () {
		if (!attackFlg && !isDead) {
			findEnemy ();
		}
	}

	public void walk(){
		transform.Translate (Vector2.right * speed * Time.deltaTime);
	}

	void OnCollisionEnter2D(Collision2D obj){
		if(obj.gameObject == exit){
			//倒してきた場合はフラグを渡す
			bm.fadeOutIn (!isDead);
			transform.position = enterance.transform.position;
		}

	}

	public void findEnemy(){
		// The line runs from the hero's position lowered by yOffset to a point attackRange to its
		// right, since subtracting -attackRange adds it: at (0,0) with attackRange 0.5 and yOffset
		// 0.1 it spans (0,-0.1) to (0.5,-0.1).
		attackFlg = Physics2D.Linecast ((Vector2)transform.position - new Vector2 (0, yOffset), (Vector2)transform.position - new Vector2(-attackRange, yOffset), enemyLayer);
		Debug.DrawLine (((Vector2)transform.position - new Vector2 (0, yOffset)), ((Vector2)transform.position - new Vector2 (-attackRange, yOffset)));

		//attackFlgがfalseだったらベース移動させる
		if (attackFlg) {
			StartCoroutine ("attackEnemy");
		} else if (stopFlg) {
			// While stopFlg is true, a new stopWalkInstantly starts every frame instead of
			// walking; the first one to finish, 0.5 seconds after it began, clears the flag and
			// walking resumes.
			StartCoroutine ("stopWalkInstantly");
		} else {
			walk ();
		}
	}

	public IEnumerator attackEnemy(){
		
		GameObject fx;
		switch (ft) {
		default:
		case fxType.none:
			fx = Instantiate (blowFX, transform.position, Quaternion.identity) as GameObject;
			break;
		case fxType.sword:
			fx = Instantiate (swordFX, transform.position, Quaternion.identity) as GameObject;
			break;
		case fxType.wsword:
			fx = Instantiate (wswordFX, transform.position, Quaternion.identity) as GameObject;
			break;
		case fxType.jsword:
			fx = Instantiate (jswordFX, transform.position, Quaternion.identity) as GameObject;
			break;
		}

		sp.playSwordSound ();

		fx.transform.SetParent (transform);
		yield return new WaitForSeconds (0.2f);
		Destroy (fx);

		// Waits out the rest of the attack period after the 0.2 second effect, clamped at zero:
		// attackFrequency 0.3 waits 0.1 more and 0.1 waits none, so a cycle never lasts under 0.2
		// seconds.
		yield return new WaitForSeconds (attackFrequency - 0.2f <= 0 ? 0 : attackFrequency - 0.2f);
		attackFlg = false;
	}

	// 装備武器か空手かで攻撃の見た目を変える
	public void changeFxType(string type){
		switch (type) {
		case "none":
			ft = fxType.none;
			break;
		case "sword":
			ft = fxType.sword;
			break;
		case "wsword":
			ft = fxType.wsword;
			break;
		case "jsword":
			ft = fxType.jsword;
			break;
		default:
			break;
		}
	}
		
	//アイテムを使用した時に一時的に歩行を止める
	public void useItem(){
		// Cancels pending stop timers so each item use restarts the full 0.5 second pause.
		StopCoroutine ("stopWalkInstantly");
		stopFlg = true;
	}

	public IEnumerator stopWalkInstantly(){
		yield return new WaitForSeconds (0.5f);
		stopFlg = false;
	}

	/// <summary>
	/// 主人公が攻撃を受けた時(回避ミスでHPが減った時)
	/// </summary>
	public void decreaseHp(int normaldmg, int defignoredmg){
		//まだ主人公が生きていた場合
		if (!isDead) {
			// Damage grows with the square of normaldmg and shrinks with a random defense roll:
			// normaldmg 10 against a resist roll of 5 gives ceil(10 / 5 * 0.2 * 10) = 4.
			uint rawDamage = (uint)Mathf.Ceil(((float)normaldmg / (float)hm.getResistDamage()) * 0.2f * (float)normaldmg);
			// Capped before the int conversion, then raised to at least 1 so every hit hurts.
			int enemyDamage = rawDamage > 999999999u ? 999999999 : (int)rawDamage;
			if (enemyDamage < 1) {
				enemyDamage = 1;
			}
			enemyDamage += defignoredmg;

			//floatingText表示&ダメージ計算
			bm.setLogText (enemyDamage + " ダメージを受けた。");
			Vector3 textPos = transform.position;
			textPos.y = transform.position.y + 0.2f;
			GameObject damageNum = Instantiate (damageNumPrefab, textPos, Quaternion.identity) as GameObject;
			damageNum.GetComponent <UnityEngine.UI.Text>().text = "<color=red>" + enemyDamage.ToString () + "</color>";
			damageNum.transform.SetParent (canvasParent.transform);
			damageNum.transform.localScale = new Vector3 (1, 1, 1);
			hm.damageHp(enemyDamage);
		}

	}

	public void starving(int num){
		//まだ主人公が生きていた場合
		if (!isDead) {
			bm.setLogText ("空腹だ！ " + num + "ダメージを受けた。");
			//floatingText表示&ダメージ計算
			Vector3 textPos = transform.position;
			textPos.y = transform.position.y + 0.2f;
			GameObject damageNum = Instantiate (damageNumPrefab, textPos, Quaternion.identity) as GameObject;
			damageNum.GetComponent <UnityEngine.UI.Text>().text = "<color=red>" + num.ToString () + "</color>";
			damageNum.transform.SetParent (canvasParent.transform);
			damageNum.transform.localScale = new Vector3 (1, 1, 1);
			hm.damageHp(num);
		}

	}

	public void healHp(int num){
		hm.healHp(num);

		//floatingText表示&回復
		Vector3 textPos = transform.position;
		textPos.y = transform.position.y + 0.2f;
		GameObject damageNum = Instantiate (damageNumPrefab, textPos, Quaternion.identity) as GameObject;
		damageNum.GetComponent <UnityEngine.UI.Text>().text = "<color=lime>" + num.ToString () + "</color>";
		damageNum.transform.SetParent (canvasParent.transform);
		damageNum.transform.localScale = new Vector3 (1, 1, 1);
	}

	public void giveFood(int num){
		hm.giveFood(num);

		//floatingText表示&摂食
		Vector3 textPos = transform.position;
		textPos.y = transform.position.y + 0.2f;
		GameObject damageNum = Instantiate (damageNumPrefab, textPos, Quaternion.identity) as GameObject;
		damageNum.GetComponent <UnityEngine.UI.Text>().text = "<color=yellow>" + num.ToString () + "</color>";
		damageNum.transform.SetParent (canvasParent.transform);
		damageNum.transform.localScale = new Vector3 (1, 1, 1);

	}

	/// <summary>
	/// Only the y scale changes and x and z are kept, so a scale of 2 stretches the hero
	/// vertically.
	/// </summary>
	public void setScaleAndSpeed(float scale, float spd){
		speed = spd;
		transform.localScale = new Vector3 (transform.localScale.x, scale, transform.localScale.z);
	}
}
