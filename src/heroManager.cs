/*
 * Keeps the hero's stats in a scene-wide singleton and applies every change to HP, coins, stomach,
 * experience and equipment, forwarding new values to gameManager's display setters. Level, max HP,
 * attack and defense come from rows of the statusDatabase loaded in Start, matched against
 * experience by lvCheck. Three accessory slots are merged by resetAbility into the AA array,
 * indexed by Item.AccAbility and read here and by heroWeaponAttack. A hunger coroutine restarts
 * itself every tick, and reaching zero HP resets stats, saves and calls battleManager.fadeOutIn
 * three seconds later.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 主人公の状態を管理する。主にレベルアップしたらパラメータを変更する
/// </summary>
public class heroManager : MonoBehaviour {

	public heroController hero;

	public int heroLv;
	public int heroHp;
	public int heroMaxHp;
	public int heroCoin;
	public int heroExp;
	public int heroStomach;
	public int heroMaxStomach;
	public float heroHungrySpeed;
	public int heroAtk;
	public int heroWeaponAtkMin;
	public int heroWeaponAtkMax;
	public int heroWeaponAtkLv;
	public int heroDef;
	public int heroShieldDefMin;
	public int heroShieldDefMax;
	public int heroShieldDefLv;

	//装飾品
	public int numOfAbility = 20;

	[System.Serializable]
	public struct AccStatus{
		public int weaponAtkMin;
		public int weaponAtkMax;
		public int weaponAtkLv;
		public int shieldDefMin;
		public int shieldDefMax;
		public int shieldDefLv;
		public string ability;
		public int abilityLv;
	}
	[System.Serializable]
	public struct AccAbility{
		public string Name;
		public bool isEquiped;
		public int Lv;
	}
	public AccAbility[] AA;

	////装飾品によるステータス変化分
	public int heroAccAtkMin;

	public AccStatus acc1;
	public AccStatus acc2;
	public AccStatus acc3;

	public bool noDamageMode;
	public bool richMode;
	public bool noHungerMode;

	public float heroAtkFrq;
	public int heroAutoHeal;

	public UnityEngine.UI.Text atkNumText;
	public UnityEngine.UI.Text defNumText;

	public float weaponTypeCoef = 1;

	public GameObject restartCanvas;
	public UnityEngine.UI.Text restartFloorText;
	public floorSlider fs;

	public GameObject heroAliveSprite;
	public GameObject heroDeadSprite;

	public bool aliveFlg = true;

	public int restartFloorNum = 1;

	//同じテキストファイルからロードした物だけを取得したい
	private gameManager gm;
	private battleManager bm;
	private statusDatabase statusDB;

	private static heroManager instance = null;

	public static heroManager Instance {
		get {
			return instance;
		}
	}

	void Awake() {
		//他のオブジェクトがあったら削除
		if (instance == null) {
			instance = this;
		} else {
			// Destroy(this) removes only this component from a duplicate, so Instance stays on the
			// first one.
			Destroy (this);
		}
	}

	void Start () {
		gm = gameManager.Instance;
		bm = battleManager.Instance;
		statusDB = Resources.Load ("Data/statusT") as statusDatabase;
		//ヒーローのステータスを初期値に設定する
		initStatus (true);
		healHp (heroMaxHp);
		StartCoroutine ("getHungry");
		AA = new AccAbility[numOfAbility];
	}

	void Update () {
		//デバッグモード
		if (noDamageMode) {
			healHp (heroMaxHp);
		}
		if (richMode) {
			heroCoin = 999999;
		}
		if (noHungerMode) {
			giveFood (100);
		}
		updateEquipStatus ();
	}
		
	public void giveExp(int num){
		//経験値2倍
		if (AA [13].isEquiped) {
			heroExp += num * 2;
		} else {
			heroExp += num;
		}
		heroExp = Mathf.Clamp (heroExp, 0, 99999999);
		lvCheck (true);
		gm.setExp (heroExp);
	}

	public void healHp(int num){
		heroHp += num;
		heroHp = Mathf.Clamp (heroHp, 0, heroMaxHp);
		gm.setHp (heroHp, heroMaxHp);
	}

	public void damageHp(int num){
		heroHp -= num;
		heroHp = Mathf.Clamp (heroHp, 0, heroMaxHp);
		gm.setHp (heroHp, heroMaxHp);
		if (heroHp <= 0) {
			heroIsDead ();
		}
	}

	public void suicide(){
		// Goes through the hero's damage path so the log and floating number appear; normaldmg 0
		// yields the minimum of 1, plus 99998 that ignores defense, for 99999.
		hero.decreaseHp(0, 99998);
	}

	public void giveCoin(int num){
		heroCoin += num;
		heroCoin = Mathf.Clamp (heroCoin, 0, 999999999);
		gm.setCoin (heroCoin);
	}

	public void setCoin(int num){
		heroCoin = num;
		heroCoin = Mathf.Clamp (heroCoin, 0, 999999999);
		gm.setCoin (heroCoin);
	}

	/// <summary>
	/// Refuses without changing coins when the balance would go negative, showing a message and
	/// returning false; an exact balance is allowed and leaves 0.
	/// </summary>
	public bool useCoin(int num){
		int val = heroCoin - num;
		if (val < 0) {
			gm.showMessageBox ("お金が足りません。");
			return false;
		} else {
			heroCoin -= num;
			gm.setCoin (heroCoin);
			return true;
		}
	}

	public void giveFood(int num){
		heroStomach += num;
		heroStomach = Mathf.Clamp (heroStomach, 0, heroMaxStomach);
		gm.setStomach (heroStomach, heroMaxStomach);
	}

	public void pickUpCoin(int num){
		if (AA [12].isEquiped) {
			num *= 2;
		}
		// When slot 1, 4 or 6 is equipped, the whole amount, already doubled by slot 12, goes to
		// each equipped conversion instead of coins: 5 coins with slots 12 and 4 heal 10 HP.
		if (AA [1].isEquiped || AA [4].isEquiped || AA [6].isEquiped) {
			//大食い状態ならば
			if (AA [1].isEquiped) {
				hero.giveFood (num);
			}
			if (AA [4].isEquiped) {
				hero.healHp (num);
			}
			if (AA [6].isEquiped) {
				giveExp (num);
			}
		} else {
			giveCoin (num);
		}
	}

	/// <summary>
	/// Each tick waits heroHungrySpeed seconds, then checkHungrySpeed recomputes the interval and
	/// starts a new run, so changes to slot 2 or 5 apply from the next tick.
	/// </summary>
	public IEnumerator getHungry(){
		
		yield return new WaitForSeconds (heroHungrySpeed);
		if (aliveFlg) {
			heroStomach--;
			// An empty stomach stays at 0 and deals 1 starvation damage per tick; otherwise the
			// tick heals heroAutoHeal HP.
			if (heroStomach < 0) {
				heroStomach = 0;
				hero.starving (1);
			} else {
				healHp (heroAutoHeal);
				gm.setStomach (heroStomach, heroMaxStomach);
			}
		}

		checkHungrySpeed ();
	}

	public void checkHungrySpeed(){
		// One stomach point per 16 seconds with slot 2 equipped, 4 otherwise; slot 5 adds its
		// level to the base heal of 2.
		heroHungrySpeed = AA [2].isEquiped ? 16 : 4;
		heroAutoHeal = AA [5].isEquiped ? 2 + AA[5].Lv : 2;
		StartCoroutine ("getHungry");
	}


	public void weaponDamage (int min, int max, int lv, float coef, string type){
		// Both bounds at 0 or below mean no weapon: the bonuses return to zero, the coefficient to
		// 1 and the swing effect to none.
		if (min > 0 || max > 0) {
			heroWeaponAtkMin = min;
			heroWeaponAtkMax = max;
			heroWeaponAtkLv = lv;
			weaponTypeCoef = coef;
			hero.changeFxType (type);
		} else {
			heroWeaponAtkMin = 0;
			heroWeaponAtkMax = 0;
			heroWeaponAtkLv = 0;
			weaponTypeCoef = 1;
			hero.changeFxType ("none");
		}
	}

	public void shieldResist (int min, int max, int lv){
		if (min > 0 || max > 0) {
			heroShieldDefMin = min;
			heroShieldDefMax = max;
			heroShieldDefLv = lv;
		} else {
			heroShieldDefMin = 0;
			heroShieldDefMax = 0;
			heroShieldDefLv = 0;
		}
	}

	/// <summary>
	/// Level bonuses apply only when the matching minimum is positive, while the ability keeps the
	/// level: atkmin 0, defmin 4, lv 3 gives weaponAtkLv 0, shieldDefLv 3 and abilityLv 3.
	/// </summary>
	public void acc1Benefit(int atkmin, int atkmax, int defmin, int defmax, int lv, string ability){
		acc1.weaponAtkMin = atkmin;
		acc1.weaponAtkMax = atkmax;
		acc1.weaponAtkLv = (atkmin <= 0) ? 0 : lv;
		acc1.shieldDefMin = defmin;
		acc1.shieldDefMax = defmax;
		acc1.shieldDefLv = (defmin <= 0) ? 0 : lv;
		acc1.ability = ability;
		acc1.abilityLv = lv;
		resetAbility ();
	}
	public void acc2Benefit(int atkmin, int atkmax, int defmin, int defmax, int lv, string ability){
		acc2.weaponAtkMin = atkmin;
		acc2.weaponAtkMax = atkmax;
		acc2.weaponAtkLv = (atkmin <= 0) ? 0 : lv;
		acc2.shieldDefMin = defmin;
		acc2.shieldDefMax = defmax;
		acc2.shieldDefLv = (defmin <= 0) ? 0 : lv;
		acc2.ability = ability;
		acc2.abilityLv = lv;
		resetAbility ();
	}
	public void acc3Benefit(int atkmin, int atkmax, int defmin, int defmax, int lv, string ability){
		acc3.weaponAtkMin = atkmin;
		acc3.weaponAtkMax = atkmax;
		acc3.weaponAtkLv = (atkmin <= 0) ? 0 : lv;
		acc3.shieldDefMin = defmin;
		acc3.shieldDefMax = defmax;
		acc3.shieldDefLv = (defmin <= 0) ? 0 : lv;
		acc3.ability = ability;
		acc3.abilityLv = lv;
		resetAbility ();
	}

	/// <summary>
	/// Rebuilds AA from the three accessory slots: equal ability names merge with summed levels,
	/// then each entry is compared with its previous state to apply or undo side effects.
	/// </summary>
	public void resetAbility(){
		string[] name = {acc1.ability, acc2.ability, acc3.ability};
		int[] numBox = {acc1.abilityLv, acc2.abilityLv, acc3.abilityLv};
		string[] tmpName = {string.Empty, string.Empty, string.Empty};
		int[] tmpLv = new int[3];

		AccAbility[] aa = new AccAbility[numOfAbility];
		//装備中の装飾品から効果をリセットする
		for (int i = 0; i < 3; i++) {
			// Each name goes into the first free or matching bucket, with j = 3 ending the inner
			// loop; acc1 'X' at level 2 and acc3 'X' at level 1 become one bucket 'X' at level 3.
			for (int j = 0; j < 3; j++) {
				if (tmpName[j] == string.Empty) {
					tmpName [j] = name [i];
					tmpLv [j] = numBox [i];
					j = 3;
				} else if (tmpName [j] == name [i]){
					tmpLv [j] += numBox [i];
					j = 3;
				}
			}
		}

		//タイトル時に作られたAccAbilityにisEquipedなどを代入していく（装飾品を装備する毎にロードするのはかなり重い）
		for (int i = 0; i < 3; i++) {
			if (tmpName [i] != string.Empty) {
				// Each non-empty name must be a member name of Item.AccAbility, since Enum.Parse
				// throws otherwise; its numeric value is the index into aa and AA.
				int enumNum = (int)System.Enum.Parse (typeof(Item.AccAbility), tmpName [i]);
				aa [enumNum].isEquiped = true;
				aa [enumNum].Name = tmpName [i];
				aa [enumNum].Lv = tmpLv [i];
			}

		}
		//タイトル時と同様にAAに値を入れていく。isEquipedがfalseだったら既存のも装備しない
		for (int i = 0; i < numOfAbility; i++) {
			// Three cases: newly equipped, removed, or still equipped with a possibly new level.
			// Slots 0 and 3 rerun lvCheck to recompute max stomach and max HP, and slots 7 and 8
			// change the hero's scale and speed, set back to 1 and 1 on removal.
			if (!AA[i].isEquiped && aa[i].isEquiped) {
				AA[i].isEquiped = true;
				AA[i].Name = aa[i].Name;
				AA[i].Lv = aa[i].Lv;
				switch (i) {
				case 0:
					//満腹の能力発動、、、最大値の変更
					lvCheck(false);
					break;
				case 3:
					//HPアップ+n
					lvCheck(false);
					break;
				case 7:
					hero.setScaleAndSpeed (2f, 0.6f);
					break;
				case 8:
					hero.setScaleAndSpeed (0.5f, 1.4f);
					break;
				}
			} else if(AA[i].isEquiped && !aa[i].isEquiped){
				AA[i].isEquiped = false;
				AA[i].Name = string.Empty;
				AA[i].Lv = 0;
				switch (i) {
				case 0:
					//満腹の能力発動、、、最大値の変更
					lvCheck(false);
					break;
				case 3:
					//HPアップ+n
					lvCheck(false);
					break;
				case 7:
					hero.setScaleAndSpeed (1f, 1f);
					break;
				case 8:
					hero.setScaleAndSpeed (1f, 1f);
					break;
				}
			} else if(AA[i].isEquiped && aa[i].isEquiped){
				AA[i].Lv = aa[i].Lv;
				switch (i) {
				case 0:
					//満腹、、、最大値の変更
					lvCheck(false);
					break;
				case 3:
					//HPアップ+n
					lvCheck(false);
					break;
				}
			}
		}

	}

	public void setAtkFreqency(float atkf){
		hero.attackFrequency = atkf;
	}

	/// <summary>
	/// initStatus(false) resets stats without refreshing the UI; restartFloorNum becomes the
	/// current floor before saving, and restart runs three seconds later.
	/// </summary>
	public void heroIsDead(){
		bm.setLogText ("力尽きた。。。");
		aliveFlg = false;
		hero.isDead = true;

		initStatus (false);
		gm.checkBestFloor ();
		gm.floorNum = restartFloorNum;
		gm.saveDataFromOutside ();
		heroAliveSprite.SetActive (false);
		heroDeadSprite.SetActive (true);
		Invoke ("restart", 3f);
	}

	private void showRestartCanvas(){
		restartCanvas.SetActive (true);
	}

	private void restart(){
		bm.fadeOutIn (false);
	}

	public void reviveHero(){
		aliveFlg = true;
		hero.isDead = false;
		initStatus (true);
		gm.setFloor (restartFloorNum);
		heroAliveSprite.SetActive (true);
		heroDeadSprite.SetActive (false);
		hero.transform.localPosition = new Vector3 (-2.8f, 0, -1);
		Invoke ("getHungry", heroHungrySpeed);
	}

	public void initStatus(bool ui){
		heroLv = 1;
		// Level 1 stats come from row 1 of statusDB; slot 3 adds 10 max HP per level and slot 0
		// adds 10 stomach per level, so slot 0 at level 2 gives a maximum of 120.
		heroMaxHp = (AA [3].isEquiped ? statusDB.param [1].hp + AA [3].Lv * 10 : statusDB.param [1].hp);
		heroHp = heroMaxHp;
		heroExp = 0;
		heroMaxStomach = (AA [0].isEquiped ? 100 + AA[0].Lv * 10 : 100);
		heroStomach = heroMaxStomach;
		heroHungrySpeed = AA [2].isEquiped ? 16 : 4;
		heroAutoHeal = AA [5].isEquiped ? 2 + AA[5].Lv : 2;
		heroAtk = statusDB.param [1].atk;
		heroDef = statusDB.param [1].def;
		heroAtkFrq = 1f;

		//初期化の場合以外はUIを変更する
		if (ui) {
			gm.setLv (heroLv);
			gm.setHp (heroHp, heroMaxHp);
			gm.setExp (heroExp);
			gm.setStomach (heroStomach, heroMaxStomach);
		}
	}

	/// <summary>
	/// The level is the first row index from 1 whose exp exceeds heroExp: with row exps 10 and 30,
	/// heroExp 15 gives level 2, and experience past the last row's exp gives the last index.
	/// Current HP and stomach are only lowered to fit the new maximums, never raised.
	/// </summary>
	private void lvCheck(bool logFlg){
		int prevLv = heroLv;
		for (int i = 1; i < statusDB.param.Count; i++) {
			//経験値がテーブルの最大数まで足りているかを判定 
			if (heroExp > statusDB.param [statusDB.param.Count - 1].exp) {
				i = statusDB.param.Count-1;
				heroLv = i;
				heroMaxHp = (AA [3].isEquiped ? statusDB.param [i].hp + AA [3].Lv * 10 : statusDB.param [i].hp);
				heroHp = heroHp > heroMaxHp ? heroMaxHp : heroHp;
				heroMaxStomach = (AA [0].isEquiped ? 100 + AA[0].Lv * 10 : 100);
				heroStomach = heroStomach > heroMaxStomach ? heroMaxStomach : heroStomach;
				heroAtk = statusDB.param [i].atk;
				heroDef = statusDB.param [i].def;
				gm.setLv(heroLv);
				gm.setHp (heroHp, heroMaxHp);
				gm.setStomach(heroStomach, heroMaxStomach);
				i = statusDB.param.Count;
				break;
			} else if (statusDB.param [i].exp > heroExp) {
				heroLv = i;
				heroMaxHp = (AA [3].isEquiped ? statusDB.param [i].hp + AA [3].Lv * 10 : statusDB.param [i].hp);
				heroHp = heroHp > heroMaxHp ? heroMaxHp : heroHp;
				heroMaxStomach = (AA [0].isEquiped ? 100 + AA[0].Lv * 10 : 100);
				heroStomach = heroStomach > heroMaxStomach ? heroMaxStomach : heroStomach;
				heroAtk = statusDB.param [i].atk;
				heroDef = statusDB.param [i].def;
				gm.setLv(heroLv);
				gm.setHp (heroHp, heroMaxHp);
				gm.setStomach(heroStomach, heroMaxStomach);
				i = statusDB.param.Count;
				break;
			}
		}
		if (logFlg) {
			if (heroLv > prevLv) {
				bm.setLogText ("レベルが " + heroLv + " に上がった！ ");
			} else if (heroLv < prevLv) {
				bm.setLogText ("レベルが " + heroLv + " に下がった。。。 ");
			}
		}
	}

	public void noDamage(bool b){
		noDamageMode = b;
	}

	public void rich(bool b){
		richMode = b;
	}

	public void updateEquipStatus(){
		// Shown values use the maximum bounds plus all level bonuses, and only attack is scaled by
		// weaponTypeCoef.
		int tmpAtk = heroAtk + heroWeaponAtkMax + heroWeaponAtkLv + acc1.weaponAtkMax + acc2.weaponAtkMax + acc3.weaponAtkMax + acc1.weaponAtkLv + acc2.weaponAtkLv + acc3.weaponAtkLv;
		int tmpDef = heroDef + heroShieldDefMax + heroShieldDefLv + acc1.shieldDefMax + acc2.shieldDefMax + acc3.shieldDefMax + acc1.shieldDefLv + acc2.shieldDefLv + acc3.shieldDefLv;
		tmpAtk = (int)((float)tmpAtk * weaponTypeCoef);

		atkNumText.text = "攻撃力: " + tmpAtk.ToString ();
		defNumText.text = "防御力: " + tmpDef.ToString ();

	}


	/// <summary>
	/// 敵に与えるダメージ計算。Max値とMin値の間でランダムに決定される。
	/// </summary>
	public int getAttackDamage(){
		int tmpAtkMin = heroAtk + heroWeaponAtkMin + heroWeaponAtkLv + acc1.weaponAtkMin + acc2.weaponAtkMin + acc3.weaponAtkMin + acc1.weaponAtkLv + acc2.weaponAtkLv + acc3.weaponAtkLv;
		int tmpAtkMax = heroAtk + heroWeaponAtkMax + heroWeaponAtkLv + acc1.weaponAtkMax + acc2.weaponAtkMax + acc3.weaponAtkMax + acc1.weaponAtkLv + acc2.weaponAtkLv + acc3.weaponAtkLv;
		tmpAtkMin = (int)((float)tmpAtkMin *  weaponTypeCoef);
		tmpAtkMax = (int)((float)tmpAtkMax *  weaponTypeCoef);
		// Random.Range with ints excludes the upper bound, so +1 makes the maximum reachable:
		// bounds 8 and 12 roll from 8 to 12 inclusive.
		return Random.Range (tmpAtkMin, tmpAtkMax+1);
	}

	public int getResistDamage(){
		int tmpDefMin = heroDef + heroShieldDefMin + heroShieldDefLv + acc1.shieldDefMin + acc2.shieldDefMin + acc3.shieldDefMin + acc1.shieldDefLv + acc2.shieldDefLv + acc3.shieldDefLv;
		int tmpDefMax = heroDef + heroShieldDefMax + heroShieldDefLv + acc1.shieldDefMax + acc2.shieldDefMax + acc3.shieldDefMax + acc1.shieldDefLv + acc2.shieldDefLv + acc3.shieldDefLv;
		return Random.Range (tmpDefMin, tmpDefMax+1);
	}

	//その他のセーブすべきデータ
	public otherSaveData saveOtherData(){
		// Only level, HP, coins, experience, stomach and restart floor come from state; the other
		// fields are fixed values.
		otherSaveData tmp = new otherSaveData (heroLv, heroHp, heroCoin, heroExp, heroStomach, 0, 0, 0, restartFloorNum, false, "none", false, false);
		return tmp;
	}

	private void setExp(int num){
		heroExp = num;
		lvCheck (false);
		gm.setExp (heroExp);
	}

	private void setHp(int num){
		heroHp = num;
		gm.setHp (heroHp, heroMaxHp);
	}

	private void setStomach(int num){
		heroStomach = num;
		gm.setStomach (heroStomach, heroMaxStomach);
	}

	public void setRestartFloorNum(int num){
		restartFloorNum = num;
		restartFloorText.text = string.Empty + restartFloorNum + "階";
	}

	public void changeRestartFloorNum(int num){
		restartFloorNum += num;
		restartFloorNum = Mathf.Clamp (restartFloorNum, 1, gm.bestFloorNum);
		restartFloorText.text = string.Empty + restartFloorNum + "階";
	}

	public void loadOtherData(otherSaveData osd){
		// Experience is restored first so lvCheck sets the level and maximums; HP, coins and
		// stomach are assigned afterwards, and only coins are clamped.
		setExp (osd.heroExp);
		setHp (osd.heroHp);
		setCoin (osd.heroCoin);
		setStomach (osd.heroStomach);
		setRestartFloorNum (osd.restartFloor);
	}
}
